/*
 * Zenject installer for the lobby scene. It declares the lobby's signals, binds MetaGame as one
 * shared instance, maps each command signal to the command it runs, and binds the three tutorial
 * controllers as singletons. Some signals are bound to two commands, so one Fire runs both. Scene
 * start loads the world and the audio state. Feeding the pet and taking the daily bonus each also
 * schedule a notification, and switching to the game also flushes the analytics events.
 */
using ObroMex.Match3;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class LobbyInstaller : MonoInstaller<LobbyInstaller>
    {
        public override void InstallBindings()
        {
            // These declared signals are the ones lobby commands inject and fire, such as the
            // acquire signals in AcquireDecorationCommand and the archived signal in
            // ArchiveDecorationCommand.
            Container.DeclareSignal<DecorationAcquireStartedSignal>();
        
            Container.DeclareSignal<DecorationAcquireAcceptedSignal>();
        
            Container.DeclareSignal<DecorationAcquireDeclinedSignal>();
        
            Container.DeclareSignal<DecorationArchivedSignal>();
        
            Container.DeclareSignal<WorldLoadedSignal>();

            Container.DeclareSignal<DecorationReflectedSignal>();
        
            Container.DeclareSignal<DecorationScaledSignal>();
        
            Container.DeclareSignal<ShowControlPanelSignal>();
        
            Container.DeclareSignal<HideControlPanelSignal>();        
        
            Container.DeclareSignal<DecorationSelectedSignal>();
        
            Container.DeclareSignal<DecorationUnselectedSignal>();
        
            Container.DeclareSignal<PetFedSignal>();
        
            Container.DeclareSignal<StarEarnedSignal>();
        
            Container.DeclareSignal<ExperienceCollectSignal>();
        
            Container.DeclareSignal<DailyBonusRequestedSignal>();

            Container.DeclareSignal<DailyBonusTakenSignal>();

            Container.DeclareSignal<DailyBonusTakenErrorSignal>();
            
            Container.DeclareSignal<DecorationViewedSignal>();
            
            Container.DeclareSignal<LevelFetchedSignal>();
        
            Container.DeclareSignal<LevelFetchingErrorSignal>();
        
            // AsSingle gives every command in this container the same MetaGame, so the current
            // world set by LoadWorldCommand is the one other commands edit and save.
            Container.Bind<MetaGame>().AsSingle();
        
            // LobbySceneStartCommand fires LoadWorldSignal, which is bound below to
            // LoadWorldCommand, so starting the scene loads the player's current world.
            Container.BindSignal<SceneStartSignal>().To<LobbySceneStartCommand>();

            Container.BindSignal<SceneStartSignal>().To<LoadAudioStateCommand>();

            // The int is the world id, looked up among MetaGame's world prototypes.
            Container.BindSignal<LoadWorldSignal, int>().To<LoadWorldCommand, int>();

            Container.BindSignal<ToggleEffectsStateSignal>().To<ToggleEffectsStateCommand>();
        
            Container.BindSignal<ToggleMusicStateSignal>().To<ToggleMusicStateCommand>();
        
            Container.BindSignal<SwitchSceneSignal, string, System.Action, System.Action<DiContainer>>().To<SwitchSceneCommand, string, System.Action, System.Action<DiContainer>>();
        
            Container.BindSignal<SavePlayerProfileSignal>().To<SavePlayerProfileCommand>();
        
            Container.BindSignal<SetNewPetNameSignal, string>().To<SetNewPetNameCommand, string>();
        
            Container.BindSignal<BuyLivesSignal>().To<BuyLivesCommand>();
        
            Container.BindSignal<BuyStoreProductSignal, string>().To<BuyStoreProductCommand, string>();
        
            // Move, Reflect, Scale and Archive commands persist through this signal, while
            // AcquireDecorationCommand calls SaveCurrentWorldCommand directly.
            Container.BindSignal<SaveCurrentWorldSignal>().To<SaveCurrentWorldCommand>();
        
            // The int is a decoration prototype id, not the id of a placed decoration.
            Container.BindSignal<AcquireDecorationSignal, int>().To<AcquireDecorationCommand, int>();
        
            // For reflect, scale and move, the trailing bool is the save flag that decides whether
            // the world is written after the change.
            Container.BindSignal<ReflectDecorationSignal, Decoration, bool>().To<ReflectDecorationCommand, Decoration, bool>();
            
            Container.BindSignal<ScaleDecorationSignal, Decoration, float, bool>().To<ScaleDecorationCommand, Decoration, float, bool>();
        
            Container.BindSignal<ArchiveDecorationSignal, Decoration>().To<ArchiveDecorationCommand, Decoration>();
            
            Container.BindSignal<MoveDecorationSignal, Decoration, Vector2, bool>().To<MoveDecorationCommand, Decoration, Vector2, bool>();
        
            Container.BindSignal<SelectDecorationSignal, Decoration>().To<SelectDecorationCommand, Decoration>();
        
            Container.BindSignal<UnselectDecorationSignal>().To<UnselectDecorationCommand>();
        
            // Both FeedPetCommand and the notification scheduler run on every FeedPetSignal fire.
            Container.BindSignal<FeedPetSignal>().To<FeedPetCommand>();

            Container.BindSignal<FeedPetSignal>().To<ScheduleFeedPetNotificationCommand>();
            
            Container.BindSignal<AccrueStarRewardSignal, int>().To<AccrueStarRewardCommand, int>();
            
            Container.BindSignal<TakeDailyBonusSignal>().To<TakeDailyBonusCommand>();

            Container.BindSignal<TakeDailyBonusSignal>().To<ScheduleDailyBonusNotificationCommand>();
            
            Container.BindSignal<PrefetchLevelDataSignal, int>().To<PrefetchLevelDataCommand, int>();
            
            Container.BindSignal<SwitchToGameSignal, StartGameOptions>().To<SwitchToGameCommand, StartGameOptions>();
            
            // FlushClickerEventsCommand is bound without the StartGameOptions parameter and runs
            // on the same fire as SwitchToGameCommand.
            Container.BindSignal<SwitchToGameSignal, StartGameOptions>().To<FlushClickerEventsCommand >();

            Container.BindSignal<BuyBoosterSignal, BoosterType>().To<BuyBoosterCommand, BoosterType>();
            
            // The tutorial controllers are singletons, so one instance of each is shared for the
            // life of this container.
            Container.Bind<FirstPuchaseTutorialController>().AsSingle();
            
            Container.Bind<DailyBonusTutorialController>().AsSingle();
            
            Container.Bind<FirstGameTutorialController>().AsSingle();
        }
    }
}
