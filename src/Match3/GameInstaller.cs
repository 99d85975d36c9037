/*
 * Wires the match-3 scene into the container: the shared game services as singletons, a tutorial
 * factory, the signals the views listen to, and the commands each input signal runs. Control
 * starts with SceneStartSignal and InitGameSignal, which load and prepare the level.
 * StartGameSignal then asks for the first iteration. From there GameTickSignal drives the
 * per-frame commands, and MainIterationSignal's list settles the field and checks the game's
 * state. Moves from the player or the bot enter through the slot and move signals, and each
 * MoveMadeSignal updates moves, lives, boosters and level mechanics. Element removal is routed
 * through RemoveElementSignal, whose guards send each element to one command.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    /// <summary>
    /// The game scene's signals and commands, as LobbyInstaller has them for the lobby.
    /// MonoGameInstaller binds the scene's views, pools and factories.
    /// </summary>
    public class GameInstaller : MonoInstaller<GameInstaller>
    {
        /// <summary>
        /// Commands bound to one signal are listed in the order the comments here describe them
        /// running. Adding a command therefore means choosing its place among the other commands of
        /// that signal.
        /// </summary>
        public override void InstallBindings()
        {
            // AsSingle gives one instance per container, so every command injected with Game,
            // Generator, MatchFinder or MovesFinder works on the same state within this scene.
            Container.Bind<Game>().AsSingle();
            Container.Bind<Generator>().AsSingle();
            Container.Bind<MatchFinder>().AsSingle();
            Container.Bind<MovesFinder>().AsSingle();

            // Each Create call on GameTutorialController.Factory takes its own
            // GameTutorialOptions, so every tutorial controller is built with the options passed
            // for it.
            Container.BindFactory<GameTutorialOptions, GameTutorialController, GameTutorialController.Factory>();

            // Signals raised for the views. Those whose last argument is an Action wait for the
            // view to call it back when its animation ends.
            Container.DeclareSignal<ElementReplaceSignal>();
            // None of the signals declared in this block has a command bound in this installer;
            // declaring them only lets other code fire them and subscribe to them.
            Container.DeclareSignal<HintShowingSignal>();
            Container.DeclareSignal<HintResetSignal>();
            Container.DeclareSignal<ElementFallingSignal>();
            Container.DeclareSignal<ElementEmitSignal>();
            Container.DeclareSignal<FigureRemovingSignal>();
            Container.DeclareSignal<MatchRemovingSignal>();
            Container.DeclareSignal<ElementSelectionSignal>();
            Container.DeclareSignal<SelectionResetSignal>();
            Container.DeclareSignal<ElementTouchedSignal>();
            Container.DeclareSignal<AccrueBonusCollectingSignal>();
            Container.DeclareSignal<AccrueBonusProgressSignal>();
            Container.DeclareSignal<AccrueBonusEmitSignal>();
            Container.DeclareSignal<FieldShufflingSignal>();
            Container.DeclareSignal<GameFinishingSignal>();
            Container.DeclareSignal<CompleteLevelSignal>();
            Container.DeclareSignal<LossLevelSignal>();
            Container.DeclareSignal<ElementRemovingSignal>();
            Container.DeclareSignal<ElementSpawnSignal>();
            Container.DeclareSignal<FloorRemovingSignal>();
            Container.DeclareSignal<FloorSpawnSignal>();
            Container.DeclareSignal<TaskUpdateSignal>();
            Container.DeclareSignal<TaskCollectSignal>();
            Container.DeclareSignal<ElementsSwappingSignal>();
            Container.DeclareSignal<MovesUpdateSignal>();
            Container.DeclareSignal<BombElementRemovingSignal>();
            Container.DeclareSignal<BombRemovingAnimationSignal>();
            Container.DeclareSignal<SunElementRemovingSignal>();
            Container.DeclareSignal<ComboSunElementsRemovingSignal>();
            Container.DeclareSignal<EndMovesSignal>();
            Container.DeclareSignal<LevelFetchedSignal>();
            Container.DeclareSignal<LevelFetchingErrorSignal>();
            Container.DeclareSignal<BoosterActivationSignal>();
            Container.DeclareSignal<BoosterDeactivationSignal>();
            Container.DeclareSignal<BoosterApplySignal>();
            Container.DeclareSignal<GameTutorialShowSignal>();
            Container.DeclareSignal<EndFloatsMovesSignal>();
            Container.DeclareSignal<FloatRaiseUpSignal>();
            Container.DeclareSignal<ScrewMovesUpdateSignal>();
            Container.DeclareSignal<ScrewActivateSignal>();

            // Scene start copies the start options into the game, then the level is built.
            Container.BindSignal<SceneStartSignal>().To<GameSceneStartCommand>();
            // LoadAudioStateCommand is bound to the same SceneStartSignal, so audio state is
            // loaded on every scene start, next to copying the start options.
            Container.BindSignal<SceneStartSignal>().To<LoadAudioStateCommand>();

            // A level is generated only when none was given; the level's tasks and mechanics are
            // set up before the field is prepared.
            Container.BindSignal<InitGameSignal>().To<GenerateRandomLevelDataCommand>();
            // Bound after GenerateRandomLevelDataCommand, so the loading step sees a generated
            // level when none was given.
            Container.BindSignal<InitGameSignal>().To<LoadLevelDataCommand>();
            Container.BindSignal<InitGameSignal>().To<InitTasksCommand>();
            // Tasks, floats, plague and screws each have their own init command. A new level
            // mechanic's init command belongs before PrepareFieldCommand.
            Container.BindSignal<InitGameSignal>().To<InitFloatsCommand>();
            Container.BindSignal<InitGameSignal>().To<InitPlagueCommand>();
            Container.BindSignal<InitGameSignal>().To<InitScrewsCommand>();
            Container.BindSignal<InitGameSignal>().To<PrepareFieldCommand>();
            // Runs after the field is prepared, and the same command runs again on every
            // MoveMadeSignal below.
            Container.BindSignal<InitGameSignal>().To<LockFieldForTutorialCommand>();

            Container.BindSignal<StartGameSignal>().To<StartGameCommand>();
            // StartGameSignal goes through the same RequestGameIterationCommand as
            // RequestGameIterationSignal, so the first pass over the field needs no separate
            // trigger.
            Container.BindSignal<StartGameSignal>().To<RequestGameIterationCommand>();

            // The timers run every frame; the main iteration fires at most once a frame, when
            // requested.
            Container.BindSignal<GameTickSignal>().To<UpdateSlotsLockTimersCommand>();
            Container.BindSignal<GameTickSignal>().To<UpdateHintTimerCommand>();
            Container.BindSignal<GameTickSignal>().To<MainIterationCommand>();

            // Shares its command with StartGameSignal, so the start of the game and every later
            // request take one path.
            Container.BindSignal<RequestGameIterationSignal>().To<RequestGameIterationCommand>();

            // One iteration: matches explode, elements fall and emitters fill, the level's
            // mechanics act on a settled field, then the game checks what the player can still
            // do and whether it is over.
            Container.BindSignal<MainIterationSignal>().To<ExplodeFieldCommand>();
            // FallFieldCommand runs here after explosions, and it also runs alone on
            // FallFieldSignal further down.
            Container.BindSignal<MainIterationSignal>().To<FallFieldCommand>();
            Container.BindSignal<MainIterationSignal>().To<FillFieldCommand>();
            // FieldAtRestGuard gates the plague spread, so the spread runs only on a pass where
            // the guard allows it. The unguarded commands around it run on every pass.
            Container.BindSignal<MainIterationSignal>().To<SpreadPlagueCommand>().WithGuard<FieldAtRestGuard>();
            Container.BindSignal<MainIterationSignal>().To<TryActivateScrewsCommand>();
            // Floats act at two points: FloatsProcessMoveCommand on each move, and
            // FloatsProcessMoveOverCommand on each iteration.
            Container.BindSignal<MainIterationSignal>().To<FloatsProcessMoveOverCommand>();
            // Accrued bonuses spawn under the same guard as the plague, after screws and floats
            // have acted in this pass.
            Container.BindSignal<MainIterationSignal>().To<TrySpawnAccruedBonus>().WithGuard<FieldAtRestGuard>();
            Container.BindSignal<MainIterationSignal>().To<CheckNeedShuffleFieldCommand>();
            Container.BindSignal<MainIterationSignal>().To<CheckTasksCompletionCommand>();
            Container.BindSignal<MainIterationSignal>().To<CheckForMovesCommand>();
            // Startup boosters are set up inside the iteration, after the moves check.
            // TakeStartupBoostersCommand takes them on MoveMadeSignal.
            Container.BindSignal<MainIterationSignal>().To<InitStartupBoostersCommand>();
            Container.BindSignal<MainIterationSignal>().To<TryShowTutorialCommand>();
            Container.BindSignal<MainIterationSignal>().To<ProcessGameFinishWithBotCommand>();
            Container.BindSignal<MainIterationSignal>().To<TryFinishGameCommand>();
            // The bot's finish step comes before TryFinishGameCommand. The bot's move comes last,
            // after every check of this pass.
            Container.BindSignal<MainIterationSignal>().To<MakeMoveWithBotCommand>();

            Container.BindSignal<FallFieldSignal>().To<FallFieldCommand>();
            // The bool goes from the signal to ShuffleFieldCommand unchanged, and the shuffle is
            // gated by FieldAtRestGuard like the plague spread.
            Container.BindSignal<ShuffleFieldSignal, bool>().To<ShuffleFieldCommand, bool>().WithGuard<FieldAtRestGuard>();

            // Input from the field view.
            Container.BindSignal<ToggleSlotSignal, Vector2Int, SlotInteractionType>().To<ToggleSlotCommand, Vector2Int, SlotInteractionType>();
            // A swap move carries its slots as an array, while a toggle move carries a single
            // Slot.
            Container.BindSignal<MakeSwapMoveSignal, Slot[]>().To<MakeSwapMoveCommand, Slot[]>();
            Container.BindSignal<MakeToggleMoveSignal, Slot>().To<MakeToggleMoveCommand, Slot>();
            // The debug removal takes a Vector2Int, unlike RemoveElementSignal, which takes the
            // element itself.
            Container.BindSignal<DebugRemoveElementSignal, Vector2Int>().To<DebugRemoveElementCommand, Vector2Int>();

            // Each move made by the player or the bot.
            Container.BindSignal<MoveMadeSignal>().To<TakeMoveCommand>();
            Container.BindSignal<MoveMadeSignal>().To<OpenGameCommand>();
            // A life is taken on every move, next to the move count and OpenGameCommand.
            Container.BindSignal<MoveMadeSignal>().To<TakePlayerLifeCommand>();
            Container.BindSignal<MoveMadeSignal>().To<TakeStartupBoostersCommand>();
            Container.BindSignal<MoveMadeSignal>().To<ScrewsProcessMoveCommand>();
            Container.BindSignal<MoveMadeSignal>().To<FloatsProcessMoveCommand>();
            // The spread is only requested per move here. SpreadPlagueCommand acts later, in an
            // iteration that FieldAtRestGuard lets through.
            Container.BindSignal<MoveMadeSignal>().To<RequestPlagueSpreadCommand>();
            Container.BindSignal<MoveMadeSignal>().To<LockFieldForTutorialCommand>();

            // Exactly one removal command runs per element: the guards split the elements by kind.
            Container.BindSignal<RemoveElementSignal, IElement, RemoveElementOptions>().To<RemoveBombElementCommand, IElement, RemoveElementOptions>().WithGuard<RemoveBombElementGuard>();
            Container.BindSignal<RemoveElementSignal, IElement, RemoveElementOptions>().To<RemoveSunElementCommand, IElement, RemoveElementOptions>().WithGuard<RemoveSunElementGuard>();
            Container.BindSignal<RemoveElementSignal, IElement, RemoveElementOptions>().To<ComboRemoveSunElementCommand, IElement, RemoveElementOptions>().WithGuard<ComboRemoveSunElementGuard>();
            Container.BindSignal<RemoveElementSignal, IElement, RemoveElementOptions>().To<RemovePlagueElementCommand, IElement, RemoveElementOptions>().WithGuard<RemovePlagueElementGuard>();
            // If a kind with its own removal command is added above, RemoveOtherElementGuard must
            // reject that kind too, or two removal commands run for one element.
            Container.BindSignal<RemoveElementSignal, IElement, RemoveElementOptions>().To<RemoveElementCommand, IElement, RemoveElementOptions>().WithGuard<RemoveOtherElementGuard>();
            Container.BindSignal<HitSlotSignal, Slot, RemoveElementOptions>().To<HitSlotCommand, Slot, RemoveElementOptions>();
            // Floors have a single unguarded removal command and a signal separate from elements.
            Container.BindSignal<RemoveFloorSignal, IFloor, RemoveElementOptions>().To<RemoveFloorCommand, IFloor, RemoveElementOptions>();
            // UpdateTasksCommand takes only the INode, so the RemoveElementOptions carried by
            // NodeRemovedSignal do not reach it.
            Container.BindSignal<NodeRemovedSignal, INode, RemoveElementOptions>().To<UpdateTasksCommand, INode>();
            // Bonus accrual takes a Bomb rather than any IElement, along with the same removal
            // options.
            Container.BindSignal<AccrueBonusSignal, Bomb, RemoveElementOptions>().To<AccrueBonusCommand, Bomb, RemoveElementOptions>();

            Container.BindSignal<RequestGameFinishSignal>().To<RequestGameFinishCommand>();

            // Hints and selection.
            Container.BindSignal<TryShowBestHintSignal>().To<TryShowBestHintCommand>();
            // ShowHintSignal carries the Hint to show, while TryShowBestHintSignal carries none.
            Container.BindSignal<ShowHintSignal, Hint>().To<ShowHintCommand, Hint>();
            Container.BindSignal<ResetHintSignal>().To<ResetHintCommand>();
            Container.BindSignal<ResetSelectionSignal>().To<ResetSelectionCommand>();

            // Boosters and the bot.
            Container.BindSignal<ActivateBoosterSignal, BoosterType>().To<ActivateBoosterCommand, BoosterType>();
            Container.BindSignal<DeactivateBoosterSignal>().To<DeactivateBoosterCommand>();
            Container.BindSignal<ApplyBoosterSignal, Slot>().To<ApplyBoosterCommand, Slot>();
            // The BotMode comes with the signal. The bot then acts through the
            // ProcessGameFinishWithBot and MakeMoveWithBot commands in the iteration.
            Container.BindSignal<ActivateBotModeSignal, BotMode>().To<ActivateBotModeCommand, BotMode>();

            // The out-of-moves and floats offers.
            Container.BindSignal<BuyMovesSignal>().To<BuyMovesCommand>();
            Container.BindSignal<RejectMovesBuyingSignal>().To<RejectMovesBuyingCommand>();
            // Floats have their own buy and reject pair, apart from the moves offer, plus
            // SaveFloatsCommand.
            Container.BindSignal<BuyFloatsMovesSignal>().To<BuyFloatsMovesCommand>();
            Container.BindSignal<RejectFloatsMovesBuyingSignal>().To<RejectFloatsMovesBuyingCommand>();
            Container.BindSignal<SaveFloatsSignal>().To<SaveFloatsCommand>();

            Container.BindSignal<ProcessInstantExitSignal>().To<ProcessInstantExitCommand>();
            // SwitchToLobbyCommand receives the GameResult from the signal.
            Container.BindSignal<SwitchToLobbySignal, GameResult>().To<SwitchToLobbyCommand, GameResult>();

            // The scene-wide bindings the lobby has too.
            Container.BindSignal<ToggleEffectsStateSignal>().To<ToggleEffectsStateCommand>();
            Container.BindSignal<ToggleMusicStateSignal>().To<ToggleMusicStateCommand>();
            // The string, the Action and the Action<DiContainer> all pass from the signal to
            // SwitchSceneCommand unchanged.
            Container.BindSignal<SwitchSceneSignal, string, Action, Action<DiContainer>>().To<SwitchSceneCommand, string, Action, Action<DiContainer>>();
            Container.BindSignal<SavePlayerProfileSignal>().To<SavePlayerProfileCommand>();
            Container.BindSignal<BuyLivesSignal>().To<BuyLivesCommand>();
            Container.BindSignal<BuyStoreProductSignal, string>().To<BuyStoreProductCommand, string>();
            Container.BindSignal<BuyBoosterSignal, BoosterType>().To<BuyBoosterCommand, BoosterType>();
            Container.BindSignal<PrefetchLevelDataSignal, int>().To<PrefetchLevelDataCommand, int>();
            Container.BindSignal<SwitchToGameSignal, StartGameOptions>().To<SwitchToGameCommand, StartGameOptions>();
            // FlushClickerEventsCommand is bound to the same signal but takes none of its
            // StartGameOptions.
            Container.BindSignal<SwitchToGameSignal, StartGameOptions>().To<FlushClickerEventsCommand>();
        }
    }
}
