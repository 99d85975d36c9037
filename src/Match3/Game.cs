using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroMex.Match3
{
    /// <summary>
    /// The state of the level being played, one per game scene: the field, tasks and moves, the
    /// player's selection and boosters, hints and tutorials, and the flags of the iteration
    /// commands.
    /// </summary>
    public class Game
    {
        private int _animations;
        private int _uiLocks;

        public DataMatrix2<Slot> Field { get; } = new DataMatrix2<Slot>();
        public List<ITask> Tasks { get; } = new List<ITask>();

        public Level LevelData { get; set; }
        /// <summary>
        /// The level number, that is LevelData.Id.
        /// </summary>
        public int Level { get; set; }
        public LevelData.SettingsData LevelSettings { get; } = new LevelData.SettingsData();

        public int Moves { get; set; }
        public int MadeMoves { get; set; }

        public bool Opened { get; set; }
        public bool Started { get; set; }
        public bool Finished { get; set; }

        public bool BotEnabled { get; set; }
        public BotMode BotMode { get; set; }

        // Input
        public IElement ActiveElement { get; set; }
        public BoosterType? ActiveBooster { get; set; }
        public Slot LastToggledSlot { get; set; }
        public bool SecondSlotInteraction { get; set; }
        public List<Slot> LastSwappedSlots { get; } = new List<Slot>();
        public List<Reaction> LastReactions { get; } = new List<Reaction>();

        // Hints and tutorials
        public Hint CurrentHint { get; set; }
        public float HintTimer { get; set; }
        public bool LockedForTutorial { get; set; }
        public bool CurrentMoveTutorialProcessed { get; set; }

        /// <summary>
        /// Score toward the next sun, filled by bombs.
        /// </summary>
        public float CurrentArrowScore { get; set; }

        public bool MainIterationRequested { get; set; }

        // Mechanics
        public bool ContainsPlagueMechanics { get; set; }
        public bool PlagueSpreadRequested { get; set; }
        public bool ContainsFloatsMechanics { get; set; }
        public int FloatsMovesCounter { get; set; }
        public bool FloatsProcessingRequested { get; set; }
        public bool FloatsSpawnRequested { get; set; }
        public bool ContainsScrewsMechanics { get; set; }
        public int ScrewsMovesCounter { get; set; }
        public bool ScrewsActivationRequested { get; set; }

        // Boosters and purchases
        public BoosterType[] StartupBoosters { get; set; } = new BoosterType[0];
        public bool StartupBoostersProcessed { get; set; }
        public bool StartupBoostersTaken { get; set; }
        public List<BoosterType> UsedStartupBoosters { get; } = new List<BoosterType>();
        public List<BoosterType> UsedBoosters { get; } = new List<BoosterType>();
        public int NumOfMovesPurchases { get; set; }
        public int NumOfFloatMovesPurchases { get; set; }
        public bool PlayerLifeTaken { get; set; }

        /// <summary>
        /// Player input is refused while any LockUI is not yet released.
        /// </summary>
        public bool UILockedNow => _uiLocks > 0;

        public void LockUI()
        {
            _uiLocks++;
        }

        public void ReleaseUI()
        {
            _uiLocks = Math.Max(0, _uiLocks - 1);
        }

        /// <summary>
        /// Holds the game while an animation or a window runs: the field is not at rest until the
        /// matching Release. Holds nest. With lockUI the UI is locked as well, and Release(true)
        /// unlocks it.
        /// </summary>
        public void Animate(bool lockUI)
        {
            _animations++;
            if (lockUI)
                LockUI();
        }

        public void Release(bool releaseUI = false)
        {
            _animations = Math.Max(0, _animations - 1);
            if (releaseUI)
                ReleaseUI();
        }

        /// <summary>
        /// True when nothing is left to happen by itself: no hold from Animate, no slot locked
        /// for falling, every element idle (not moving, caught or removed), no empty emitter
        /// waiting for a new element and no element that can drop into an empty cell.
        /// </summary>
        public bool FieldAtRest()
        {
            if (_animations > 0)
                return false;

            foreach (var slot in Field)
            {
                if (slot == null)
                    continue;

                if (slot.LockedForFall)
                    return false;

                if (slot.Element == null)
                {
                    if (slot.Emitter)
                        return false;
                    continue;
                }

                if (!slot.Element.NotBusy)
                    return false;

                if (slot.Element.Falling && slot.ExitNodes.Any(node =>
                        node.Type != ExitNodeType.Side && node.Slot.Element == null))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The tutorial of the move about to be made: tutorial Move numbers count from 1, so the
        /// one with Move 1 belongs to the first move. Null when there is none.
        /// </summary>
        public TutorialData GetCurrentMoveTutorial()
        {
            return LevelData?.Tutorials.FirstOrDefault(tutorial => tutorial.Move == MadeMoves + 1);
        }
    }
}
