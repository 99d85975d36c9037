/*
 * Zenject commands for the end of a match-3 level and the helpers that run between moves. On a
 * win, TryFinishGameCommand clears leftover Bombs and a Sun over repeated calls, then pays the
 * reward and reports analytics. On a loss it reports the failure. The hint commands pick a move to
 * suggest after idle time, and TryShowTutorialCommand shows the current move's tutorial once. The
 * other commands spend arrow score on a Sun, tick slot fall locks and count nodes toward tasks.
 * They share state through the injected Game and pass follow-up work on by firing signals.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using ObroMex.Clicker;
using Zenject;

namespace ObroMex.Match3
{
    /// <summary>
    /// Settles a finished level. Nothing happens until Game reports it is finished and its field is
    /// at rest, so the command can be called repeatedly and acts only when the board is settled.
    /// </summary>
    public class TryFinishGameCommand : Zenject.ICommand
    {
        [Inject] private Game _game;
        [Inject] private Player _player;
        [Inject] private ClickerEvents _clicker;
        [Inject] private GameSettings _gameSettings;
        [Inject] private RemoveElementSignal _removeElementSignal;
        [Inject] private SavePlayerProfileSignal _savePlayerProfileSignal;
        [Inject] private CompleteLevelSignal _completeLevelSignal;
        [Inject] private LossLevelSignal _lossLevelSignal;

        public void Execute()
        {
            // Returns while moves are still resolving. Without this guard the win path could fire
            // removals or pay out on a board that is still animating.
            if (!_game.Finished || !_game.FieldAtRest())
            {
                return;
            }

            // A level counts as won only when every task is completed. An empty task list also
            // passes All and counts as a win.
            if (_game.Tasks.All(task => task.Completed))
            {
                ProcessWin();
            }
            else
            {
                ProcessLose();
            }
        }

        /// <summary>
        /// Runs in stages across calls. Each call that finds a Bomb or Sun fires removals and
        /// returns, so the reward steps below run only on a call that finds neither left on the
        /// field.
        /// </summary>
        private void ProcessWin()
        {
            // ускорение Time
            if (UnityEngine.Time.timeScale == 1f)
            {
                // Only a normal 1.0 time scale is raised, and the reset below lowers only an exact
                // 1.3. A time scale set to some other value elsewhere is left alone by both.
                UnityEngine.Time.timeScale = 1.3f;
            }
            
            // бомбы
            
            var bombSlots = _game.Field.Where(slot => slot?.Element is Bomb).ToArray();
            // Removal signals are fired for every bomb at once and then the method returns. The
            // Sun check and the payout wait for a later call.
            if (bombSlots.Length > 0)
            {
                // если они есть, ждем их сгорания
                foreach (var slot in bombSlots)
                {
                    _removeElementSignal.Fire(slot.Element, default(RemoveElementOptions));
                }
                return;
            }
            
            // 2. конвеер солнечных лучей (дожигаем оставшиеся лучи)
            
            var sunSlot = _game.Field.FirstOrDefault(slot => slot?.Element is Sun);
            // Only the first Sun found is removed per call, so several Suns take several calls to
            // clear.
            if (sunSlot != null)
            {
                _removeElementSignal.Fire(sunSlot.Element, default(RemoveElementOptions));
                return;
            }
            
            // всё, поехали награждать
            if (UnityEngine.Time.timeScale == 1.3f)
            {
                UnityEngine.Time.timeScale = 1f;
            }
            
            // The reward table is indexed from zero by level. A level past the end of the table,
            // or level 0 (index -1), gives a reward of 0.
            var reward = _gameSettings.StaticRewardByLevel.ElementAtOrDefault<int>(_game.Level-1);

            // Remaining moves earn a bonus that grows linearly and is capped at reward /
            // RewardYCoeff. Example with Moves 20, X 4, Y 2 and reward 100: the threshold is 20/4
            // = 5. Six moves left gives 100/2 = 50. Three moves left gives 3*4*100/(20*2) = 30. At
            // exactly 5 moves both branches give 50.
            var extraReward = _game.Moves >= (float) _game.LevelSettings.Moves / _gameSettings.RewardXCoeff
                ? reward / _gameSettings.RewardYCoeff
                : _game.Moves * _gameSettings.RewardXCoeff * reward /
                  (_game.LevelSettings.Moves * _gameSettings.RewardYCoeff);
            
            var starsReward = _player.Stars * _gameSettings.StarReward;
            
            var balanceAdd = reward + extraReward + starsReward;

            // Called on both outcomes before the end-of-level signals fire.
            _game.Animate(false);
            
            // The profile is changed first and saved via the signal before the analytics events
            // and the completion signal, so the level advance and payout are saved by the time the
            // result is announced.
            _player.Level += 1;
            _player.Health += 1;
            _player.AccrueSoftCurrency(balanceAdd);
            _savePlayerProfileSignal.Fire();
            
            _clicker.PushEvent(new TransactionEvent()
            {
                LevelId = _game.LevelData.Id,
                LevelTime = _game.LevelData.Data.System.Time,
                Cohort = _game.LevelData.Cohort,
                Debit = Constants.DebitSource,
                Type = TransactionType.RewardGame,
                Amount = balanceAdd,
                Ref = Constants.TransactionRefLevelReward,
                RefId = _game.LevelData.Id,
            });
        
            _clicker.PushEvent(new GameEndEvent()
            {
                LevelId = _game.LevelData.Id,
                LevelTime = _game.LevelData.Data.System.Time,
                Cohort = _game.LevelData.Cohort,
                Boosters = ClickerUtils.PrepareBoosters(_game.UsedBoosters, _game.NumOfMovesPurchases, _game.NumOfFloatMovesPurchases),
            });
            
            // The app event is sent only once the Facebook SDK is initialized. Otherwise the
            // completion goes unreported there, but the clicker events above are still pushed.
            if (Facebook.Unity.FB.IsInitialized)
            {
                FB.LogAppEvent(
                    "mobile_level_completed",
                    1.0f,
                    new Dictionary<string, object>() { { "level", _game.LevelData.Id } });    
            }
                
            // Passes each part of the payout separately along with their sum, so listeners can
            // show the breakdown.
            _completeLevelSignal.Fire(reward, extraReward, starsReward, balanceAdd);
        }

        private void ProcessLose()
        {
            _game.Animate(false);
            
            _clicker.PushEvent(new GameFailEvent()
            {
                LevelId = _game.LevelData.Id,
                LevelTime = _game.LevelData.Data.System.Time,
                Cohort = _game.LevelData.Cohort,
                Boosters = ClickerUtils.PrepareBoosters(_game.UsedBoosters, _game.NumOfMovesPurchases, _game.NumOfFloatMovesPurchases),
            });
            
            _lossLevelSignal.Fire();
        }
    }
    
    /// <summary>
    /// Picks one possible move and shows it as a hint. It stays silent if the game is over, a hint
    /// is already shown, the UI is locked, no moves remain, or a move tutorial is active.
    /// </summary>
    public class TryShowBestHintCommand : Zenject.ICommand
    {
        [Inject] private Game _game;
        [Inject] private MovesFinder _movesFinder;
        [Inject] private ShowHintSignal _showHintSignal;

        public void Execute()
        {
            if (_game.Finished || _game.CurrentHint != null || _game.UILockedNow || _game.Moves == 0 ||
                _game.GetCurrentMoveTutorial() != null)
            {
                return;
            }

            var hint = SelectHint();
            if (hint != null)
            {
                _showHintSignal.Fire(hint);
            }
        }

        /// <summary>
        /// Tries categories in a fixed priority. First come plain swaps that make a match with no
        /// reactions, preferring the longest match. Then toggle moves, then swap moves whose first
        /// slot holds a Sun. Returns null when none of these exist.
        /// </summary>
        private Hint SelectHint()
        {
            var possibleMoves = _movesFinder.FindPossibleMoves().ToList();

            // Groups the plain matching swaps by the length of their longest match and keeps the
            // group with the greatest length. Example: swaps giving longest matches of 3, 5 and 5
            // leave the two 5-length swaps to choose from at random.
            var bestGroup = possibleMoves.Where
                (move => move.Type == MoveType.Swap && move.Matches.Length > 0 && move.Reactions.Length == 0).GroupBy
                (move => move.Matches.Max(match => match.Slots.Length)
                ).OrderByDescending(group => group.Key).FirstOrDefault();

            if (bestGroup != null)
            {
                var moves = bestGroup.ToArray();
                var move = moves[UnityEngine.Random.Range(minInclusive: 0, maxExclusive: moves.Length)];
                var maxLength = move.Matches.Max(match => match.Slots.Length);
                var match = move.Matches.First(m => m.Slots.Length == maxLength);
                Slot elementSlot;
                Slot targetSlot;
                // Works out which way the swap goes. The swapped slot that lies inside the match
                // is where the other element lands, so that slot becomes the target and the
                // element comes from the opposite slot.
                if (match.Slots.Contains(move.Slots[0]))
                {
                    elementSlot = move.Slots[1];
                    targetSlot = move.Slots[0];
                }
                else
                {
                    elementSlot = move.Slots[0];
                    targetSlot = move.Slots[1];
                }
                // Lists the elements that will form the match. The target slot still holds the
                // element that is about to leave, so the incoming element is shown in its place.
                return new Hint(HintType.Swap, elementSlot.Element, targetSlot, match.Slots.Select(slot => slot != targetSlot ? slot.Element : elementSlot.Element).ToArray());
            }

            var toggleMoves = possibleMoves.Where(move => move.Type == MoveType.Toggle).ToArray();
            if (toggleMoves.Length > 0)
            {
                var move = toggleMoves[UnityEngine.Random.Range(minInclusive: 0, maxExclusive: toggleMoves.Length)];
                // Toggle and Sun hints highlight only the element in the move's first slot, with
                // no target.
                return new Hint(HintType.Simple, move.Slots[0].Element);
            }
            
            var sunMoves = possibleMoves.Where(move => move.Type == MoveType.Swap && move.Reactions.Length > 0 && move.Slots.First().Element is Sun).ToArray();
            if (sunMoves.Length > 0)
            {
                var move = sunMoves[UnityEngine.Random.Range(minInclusive: 0, maxExclusive: sunMoves.Length)];
                return new Hint(HintType.Simple, move.Slots[0].Element);
            }
            
            return null;
        }
    }
    
    /// <summary>
    /// Shows the tutorial for the current move, at most once per move, after the field has come to
    /// rest.
    /// </summary>
    public class TryShowTutorialCommand : Zenject.ICommand
    {
        [Inject] private Game _game;
        [Inject] private ShowHintSignal _showHintSignal;
        [Inject] private GameTutorialShowSignal _gameTutorialShowSignal;

        public void Execute()
        {
            if (_game.Finished || !_game.FieldAtRest())
            {
                return;
            }

            // Clears a tutorial UI lock before the bot and already-processed checks, so the UI is
            // released even when no tutorial is shown.
            if (_game.LockedForTutorial)
            {
                _game.LockedForTutorial = false;
                _game.ReleaseUI();
            }

            if (_game.BotEnabled)
            {
                return;
            }

            if (_game.CurrentMoveTutorialProcessed)
            {
                return;
            }

            var tutorial = _game.GetCurrentMoveTutorial();
            if (tutorial == null)
            {
                return;
            }

            _gameTutorialShowSignal.Fire(tutorial.Options);

            // Hint holds field indices. With one index it highlights that element. With two
            // indices it shows a swap from the first slot to the second, with no match elements
            // listed. Any other length shows no hint.
            if (tutorial.Options.Hint != null)
            {
                if (tutorial.Options.Hint.Length == 1)
                {
                    var slot = _game.Field[tutorial.Options.Hint[0]];
                    if (slot?.Element != null)
                    {
                        _showHintSignal.Fire(new Hint(HintType.Simple, slot.Element));
                    }
                }
                else if (tutorial.Options.Hint.Length == 2)
                {
                    var elementSlot = _game.Field[tutorial.Options.Hint[0]];
                    var targetSlot = _game.Field[tutorial.Options.Hint[1]];
                    if (elementSlot?.Element != null)
                    {
                        _showHintSignal.Fire(new Hint(HintType.Swap, elementSlot.Element, targetSlot, new IElement[0]));
                    }
                }
            }

            // Set even when no hint was shown, so the same tutorial is not fired again for this
            // move.
            _game.CurrentMoveTutorialProcessed = true;
        }
    }
    
    /// <summary>
    /// Turns accumulated arrow score into a Sun placed on a random plain chip.
    /// </summary>
    public class TrySpawnAccruedBonus : Zenject.ICommand
    {
        [Inject] private Game _game;
        [Inject] private Generator _generator;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal;
        [Inject] private ResetSelectionSignal _resetSelectionSignal;
        [Inject] private AccrueBonusEmitSignal _accrueBonusEmitSignal;

        public void Execute()
        {
            if (_game.Finished)
            {
                return;
            }

            // A level ArrowScore of zero or less falls back to a value computed from the colour
            // count.
            var requiredScore = _game.LevelSettings.ArrowScore <= 0
                ? CalcRequiredArrowScore()
                : _game.LevelSettings.ArrowScore;

            if (_game.CurrentArrowScore >= requiredScore)
            {
                var slot = SelectSlotForBonusSpawn();
                if (slot != null)
                {
                    // The score is spent only when a slot was found, so it carries over to a later
                    // call when no chip qualifies. Any excess above the requirement is kept.
                    _game.CurrentArrowScore -= requiredScore;
                    EmitBonus(slot);
                }
            }
        }

        /**
         * Select only simple chips
         */
        private Slot SelectSlotForBonusSpawn()
        {
            // Candidates are plain Chips, excluding MarkedChip, that are not busy and have at
            // least one entry in SideFourNodes.
            var chipSlots = _game.Field.Where(slot =>
                    slot?.Element is Chip && !(slot.Element is MarkedChip) &&
                    slot.Element.NotBusy && // то есть не пустой, не лишний, не занятый, не заблокированный
                    slot.SideFourNodes.Count > 0);
            // Picks a uniform random candidate. With no candidates, ElementAtOrDefault finds
            // nothing and the method returns null.
            return chipSlots.ElementAtOrDefault(UnityEngine.Random.Range(0, chipSlots.Count()));
        }
        
        private Slot SelectSideSlotForBonusSwap(Slot bonusSlot)
        {
            return null;
        }
        
        private void EmitBonus(Slot slot)
        {
            var element = slot.Element;
            // Clears the selection before the chip is disposed, so a disposed element is not left
            // selected.
            if (_game.ActiveElement == element)
            {
                _resetSelectionSignal.Fire();
            }
            element.Dispose();
            var bonusElement = new Sun();
            // Catch is called on the new Sun before it enters the slot. Release is called only in
            // the callback passed with the emit signal, followed by a request for a game
            // iteration.
            bonusElement.Catch();
            slot.SetElement(bonusElement);
            
            _accrueBonusEmitSignal.Fire(bonusElement, element, () =>
            {
                OnEmit(bonusElement);
            });
        }
        
        private void OnEmit(Sun bonusElement)
        {
            bonusElement.Release();
            _requestGameIterationSignal.Fire();
        }
        
        private float CalcRequiredArrowScore()
        {
            // Fewer colours need a higher score. Example: 5 available colours gives 22 - 10 = 12,
            // and 3 colours gives 16.
            return 22 - _generator.GetAvailableColorsCount() * 2;
        }
    }
    
    public class UpdateHintTimerCommand : Zenject.ICommand
    {
        [Inject] private Game _game;
        [Inject] private TryShowBestHintSignal _tryShowBestHintSignal;

        public void Execute()
        {
            if (!_game.Started)
            {
                return;
            }

            // Adds up frame time once the game has started. After 7 seconds it asks for a best
            // hint and restarts the count, whether or not a hint can be shown.
            _game.HintTimer += UnityEngine.Time.deltaTime;
            if (_game.HintTimer >= 7f)
            {
                _tryShowBestHintSignal.Fire();
                _game.HintTimer = 0f;
            }
        }
    }
    
    /// <summary>
    /// Advances each slot's fall lock by the frame time and requests one game iteration when any
    /// slot unlocked during this frame.
    /// </summary>
    public class UpdateSlotsLockTimersCommand : Zenject.ICommand
    {
        [Inject] private Game _game;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal;

        public void Execute()
        {
            if (!_game.Started)
            {
                return;
            }

            var unlocked = false;
            for (var x = 0; x < _game.Field.Size.x; x++)
            {
                for (var y = 0; y < _game.Field.Size.y; y++)
                {
                    var slot = _game.Field[x, y];
                    // Null cells are gaps in the field shape and are skipped.
                    if (slot == null)
                    {
                        continue;
                    }

                    var wasLocked = slot.LockedForFall;
                    slot.TakeLockingTime(UnityEngine.Time.deltaTime);
                    // Only a change from locked to unlocked in this call counts. Slots that were
                    // already unlocked do not trigger an iteration.
                    if (wasLocked && !slot.LockedForFall)
                    {
                        unlocked = true;
                    }
                }
            }

            if (unlocked)
            {
                _requestGameIterationSignal.Fire();
            }
        }
    }
    
    /// <summary>
    /// Offers a node to every task. Each incomplete task that accepts it runs a collect animation
    /// and is increased only in that animation's callback.
    /// </summary>
    public class UpdateTasksCommand : Zenject.ICommand<INode>
    {
        [Inject] private Game _game;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal;
        [Inject] private TaskUpdateSignal _taskUpdateSignal;
        [Inject] private TaskCollectSignal _taskCollectSignal;

        public void Execute(INode node)
        {
            foreach (var task in _game.Tasks)
            {
                if (task.Completed || !task.Validate(node))
                {
                    continue;
                }

                // Called once per accepting task, so a node matching two tasks starts two
                // collects. Each of those collects later calls Release through OnCollect.
                _game.Animate(false);
                _taskCollectSignal.Fire(task, node, () =>
                {
                    OnCollect(task);
                });
            }
        }

        public void OnCollect(ITask task)
        {
            // Increases the task before TaskUpdateSignal fires, so listeners see the new progress.
            // The iteration request lets the game re-check its state afterwards.
            task.Increase();
            _game.Release();
            
            _taskUpdateSignal.Fire(task);
            _requestGameIterationSignal.Fire();
        }
    }
}
