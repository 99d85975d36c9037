/*
 * Counts moves toward a screw activation on levels with screws, and does nothing while an
 * activation is already pending. When the counter reaches ScrewFrequency, it requests activation
 * and locks the UI until TryActivateScrewsCommand handles it.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class ScrewsProcessMoveCommand : ICommand
    {
        [Inject] private Game _game;
        [Inject] private ScrewMovesUpdateSignal _screwMovesUpdateSignal;

        public void Execute()
        {
            if (!_game.ContainsScrewsMechanics || _game.ScrewsActivationRequested)
                return;
                
            _game.ScrewsMovesCounter += 1;
            // The remaining count is clamped at zero. With ScrewFrequency 3 and the counter going
            // from 2 to 3, 0 is sent and activation is requested.
            _screwMovesUpdateSignal.Fire(Math.Max(0, _game.LevelSettings.ScrewFrequency - _game.ScrewsMovesCounter));
            
            if (_game.ScrewsMovesCounter >= _game.LevelSettings.ScrewFrequency)
            {
                _game.ScrewsActivationRequested = true;
                _game.LockUI();
            }
        }
    }
}
