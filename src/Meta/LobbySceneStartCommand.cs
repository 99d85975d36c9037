/*
 * On lobby start, turns off multi-touch input. It then fires LoadWorldSignal with the player's
 * stored world id, so LoadWorldCommand builds that world.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class LobbySceneStartCommand:ICommand
    {
        [Inject] 
        private Player _player;
        
        [Inject] 
        private LoadWorldSignal _loadWorldSignal;
        
        public void Execute()
        {
            Input.multiTouchEnabled = false;
            
            _loadWorldSignal.Fire(_player.CurrentWorld);
        }
    }
}
