/*
 * Turns a bomb's removal into bonus progress. Execute holds the game in animation and fires a
 * collecting signal. The signal's callback, OnCollected, releases the game, adds the bomb's score
 * to the game's running arrow score, reports progress toward the required score and requests the
 * next game iteration.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class AccrueBonusCommand : ICommand<Bomb, RemoveElementOptions>
    {
        [Inject]
        private Game _game;

        [Inject]
        private Generator _generator;

        [Inject]
        private GameSettings _gameSettings;

        [Inject]
        private RequestGameIterationSignal _requestGameIterationSignal;

        [Inject]
        private AccrueBonusCollectingSignal _accrueBonusCollectingSignal;

        [Inject]
        private AccrueBonusProgressSignal _accrueBonusProgressSignal;
        
        public void Execute(Bomb bombElement, RemoveElementOptions options)
        {
            if (_game.Finished) return;
            // Levels of 0 or below pass, as do levels at or above the access level; only levels
            // from 1 up to one below the access level are skipped.
            if (_game.Level > 0 && _game.Level < _gameSettings.AccruingBonusAccessLevel) return;

            _game.Animate(false);
            _accrueBonusCollectingSignal.Fire(bombElement.Slot.Position, () => OnCollected(bombElement, options));
        }

        private void OnCollected(Bomb bombElement, RemoveElementOptions options)
        {
            _game.Release(false);

            if (_game.Finished)
            {
                _requestGameIterationSignal.Fire();
                return;
            }

            float arrowScore = CalcBombScore(bombElement.Level);
            
            // A level 2 bomb scores 3 and a level 4 bomb scores 6, so a level 2 bomb set off by a
            // level 4 bomb adds 3 × 1.5 + 0.5 × 6 = 7.5.
            if (options.Source is Bomb mainBomb)
            {
                arrowScore *= 1.5f;
                arrowScore += 0.5f * CalcBombScore(mainBomb.Level);
            }

            _game.CurrentArrowScore += arrowScore;

            var requiredArrowScore = _game.LevelSettings.ArrowScore <= 0
                ? CalcRequiredArrowScore()
                : _game.LevelSettings.ArrowScore;

            // The total is not reset here, so progress wraps: with 5 colours the required score is
            // 22 − 10 = 12, and a total of 15 reports 3 / 12 = 0.25.
            _accrueBonusProgressSignal.Fire(_game.CurrentArrowScore % requiredArrowScore / requiredArrowScore);

            _requestGameIterationSignal.Fire();
        }

        private static float CalcBombScore(int level)
        {
            return level <= 3 ? level + 1 : level + 2;
        }

        private float CalcRequiredArrowScore()
        {
            var colorsNumber = _generator.GetAvailableColorsCount();
            return 22 - 2 * colorsNumber;
        }
    }
}
