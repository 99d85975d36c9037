/*
 * Takes a life for the current game only once, guarded by PlayerLifeTaken, then saves the player
 * profile. A Facebook app event carrying the level id is logged only if the SDK is initialized.
 */
using System.Collections.Generic;
using Facebook.Unity;
using Zenject;

namespace ObroMex.Match3
{
    public class TakePlayerLifeCommand : ICommand
    {
        [Inject] private Game _game;
        [Inject] private Player _player;
        [Inject] private SavePlayerProfileSignal _savePlayerProfileSignal;
        
        public void Execute()
        {
            if (!_game.PlayerLifeTaken)
            {
                _game.PlayerLifeTaken = true;
                
                _player.TakeLife(false);
                _savePlayerProfileSignal.Fire();

                if (FB.IsInitialized)
                    FB.LogAppEvent("mobile_start_level", valueToSum: 1, parameters: new Dictionary<string, object>{ {"level", _game.LevelData.Id} });
            }
        }
    }
}
