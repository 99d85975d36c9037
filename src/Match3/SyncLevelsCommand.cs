/*
 * Syncs level data with the remote for _player.Chain when the device reports any network
 * reachability. It then fires the sync-finished signal whether or not a sync was attempted.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class SyncLevelsCommand : ICommand
    {
        [Inject] private Player _player;
        [Inject] private IRealTime _realTime;
        [Inject] private ILevelDataManager _levelDataManager;
        [Inject] private LevelsSyncFinishedSignal _levelsSyncFinishedSignal;
        
        public async void Execute()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
                await _levelDataManager.SyncLevelsWithRemoteAsync(_player.Chain);
            
            _levelsSyncFinishedSignal.Fire();
        }
    }
}
