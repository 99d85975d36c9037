/*
 * Builds the application's Zenject dependency graph at project scope. It reads JSON settings from
 * Resources into settings objects and runs the plugin installers. It then declares every signal,
 * binds the settings and the singleton services, and maps signals to the commands they trigger.
 * All settings are loaded before anything is bound, so the objects passed to BindInstances are
 * already filled in.
 */
using UnityEngine;
using Zenject;

namespace ObroMex
{
    public class ProjectInstaller : Zenject.MonoInstaller
    {
        /// <summary>
        /// Looks up a TextAsset at the given Resources path and deserializes its text with
        /// JsonUtility into a new T; Resources.Load returns null when no asset exists at that path,
        /// so reading text then throws.
        /// </summary>
        private T LoadSettingsResource<T>(string path)
        {
            var configAsset = Resources.Load<TextAsset>(path);
            return JsonUtility.FromJson<T>(configAsset.text);
        }

        public override void InstallBindings()
        {
            // Loading settings files from Resources
            var appSettings = LoadSettingsResource<ApplicationSettings>("Config/Application");
            // The game and meta-game settings come from their own files and are stored on
            // appSettings, so appSettings must be loaded first.
            appSettings.Game = LoadSettingsResource<Match3.GameSettings>("Config/Game");
            appSettings.MetaGame = LoadSettingsResource<Meta.MetaGameSettings>("Config/MetaGame");

            // Product settings stay separate from appSettings because they are bound below only
            // for IPurchaseManager.
            var productsSettings = LoadSettingsResource<PurchaseManager.Settings>("Config/Products");

            // Install external plugins installers
            AudioPlayerInstaller.Install(Container);
            RealTimeInstaller.Install(Container);
            RoutineRunnerInstaller.Install(Container);
            PurchaseManagerInstaller.Install(Container);

            Container.Bind<Clicker.ClickerEvents>().AsSingle();

            // Core signals
            Container.DeclareSignal<ApplicationStartSignal>();
            Container.DeclareSignal<ApplicationPauseSignal>();
            Container.DeclareSignal<ApplicationUnpauseSignal>();
            Container.DeclareSignal<ApplicationQuitSignal>();

            // Unlike the application signals above, these declarations use
            // MoveIntoAllSubContainers, which moves the declaration into every sub-container
            // instead of leaving it only in this project container.
            Container.DeclareSignal<SceneStartSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<GameTickSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<SceneAppearSignal>();

            Container.DeclareSignal<PushWindowSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<PopWindowSignal>().MoveIntoAllSubContainers();

            Container.DeclareSignal<TransitionOverlayShowSignal>();
            Container.DeclareSignal<TransitionOverlayHideSignal>();

            // Game events signals
            Container.DeclareSignal<SoftCurrencyUpdateSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<SoftCurrencyLackSignal>().MoveIntoAllSubContainers();

            Container.DeclareSignal<HardCurrencyUpdateSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<HardCurrencyLackSignal>().MoveIntoAllSubContainers();

            Container.DeclareSignal<PlayerLevelUpdateSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<PlayerHealthUpdateSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<PlayerHealthLackSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<PlayerExperienceUpdateSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<PlayerBoostersUpdateSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<BoosterLackSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<EffectsStateUpdateSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<MusicStateUpdateSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<ItemBoughtSignal>().MoveIntoAllSubContainers();

            // Bonuses
            Container.DeclareSignal<SoftCurrencyBonusCollectSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<HardCurrencyBonusCollectSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<HealthBonusCollectSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<BoosterBonusCollectSignal>().MoveIntoAllSubContainers();

            // Tutorial signals
            Container.DeclareSignal<HideUISignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<ShowUISignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<TutorialStartedSignal>().MoveIntoAllSubContainers();
            Container.DeclareSignal<TutorialFinishedSignal>().MoveIntoAllSubContainers();

            Container.DeclareSignal<PetNameUpdateSignal>().MoveIntoAllSubContainers();

            Container.DeclareSignal<PlayerCheaterUpdateSignal>();

            // Each settings object is bound as an instance under its own type, so any class in the
            // graph can inject it.
            Container.BindInstances(appSettings, appSettings.Game, appSettings.MetaGame);
            // WhenInjectedInto limits this binding to injection into IPurchaseManager, so other
            // classes cannot receive the product settings.
            Container.BindInstance(productsSettings).WhenInjectedInto<IPurchaseManager>();

            // Main singleton classes
            Container.Bind<Player>().AsSingle();
            // BindInterfacesTo registers LevelDataManager under each interface it implements, and
            // AsSingle makes them all share one instance.
            Container.BindInterfacesTo<Match3.LevelDataManager>().AsSingle();

            // Register signal commands
            Container.BindSignal<ApplicationStartSignal>().To<ConfigureApplicationCommand>();
            Container.BindSignal<ApplicationStartSignal>().To<LoadPlayerProfileCommand>();
            Container.BindSignal<ApplicationStartSignal>().To<InitializeFacebookCommand>();
            Container.BindSignal<ApplicationStartSignal>().To<InitializeClickerCommand>();
            Container.BindSignal<ApplicationStartSignal>().To<PublishClickerEventsCommand>();
            Container.BindSignal<ApplicationStartSignal>().To<ScheduleFeedPetNotificationCommand>();
            Container.BindSignal<ApplicationStartSignal>().To<ScheduleDailyBonusNotificationCommand>();
            Container.BindSignal<ApplicationStartSignal>().To<ScheduleRetantionNotificationsCommand>();

            // Pausing triggers both this notification scheduling and, further below, the flush of
            // clicker events.
            Container.BindSignal<ApplicationPauseSignal>().To<ScheduleRefillLivesNotificationCommand>();

            Container.BindSignal<ApplicationUnpauseSignal>().To<ActivateFacebookCommand>();
            Container.BindSignal<ApplicationUnpauseSignal>().To<ActivateClickerCommand>();
            // The same activate commands also run on PlayerCheaterUpdateSignal, whose bool payload
            // is part of this binding's signature.
            Container.BindSignal<PlayerCheaterUpdateSignal, bool>().To<ActivateFacebookCommand>();
            Container.BindSignal<PlayerCheaterUpdateSignal, bool>().To<ActivateClickerCommand>();

            Container.BindSignal<ApplicationPauseSignal>().To<FlushClickerEventsCommand>();

            // The MailToOptions carried by MailToSignal is passed through to MailToCommand.
            Container.BindSignal<MailToSignal, MailToOptions>().To<MailToCommand, MailToOptions>();
        }
    }
}
