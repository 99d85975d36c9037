/*
 * Registers with the Zenject container the scene views and every view factory of the match-3
 * scene, taking prefabs from the inspector-set Settings. Three scene views are found in the
 * hierarchy and cached. Pooled views return to a memory pool when despawned and are reused, while
 * the rest instantiate a fresh prefab copy on each create. Views that share one type are told
 * apart by string ids. Factories that choose among many prefabs receive the prefab arrays as
 * constructor arguments.
 */
using Zenject;

namespace ObroMex.Match3
{
    public partial class MonoGameInstaller
    {
        /// <summary>
        /// Assigned in the Unity inspector. InstallBindings reads it when the container installs,
        /// so every prefab the bindings name must be set there.
        /// </summary>
        [UnityEngine.SerializeField]
        private Settings _settings;

        public override void InstallBindings()
        {
            // AsCached makes every injection of these three views share the one instance found in
            // the scene.
            Container.Bind<FieldView>().FromComponentInHierarchy().AsCached();
            Container.Bind<CommonDirtView>().FromComponentInHierarchy().AsCached();
            Container.Bind<CommonPlagueView>().FromComponentInHierarchy().AsCached();
            Container.BindFactory<StartGamePlateView, StartGamePlateView.Factory>().FromComponentInNewPrefab(_settings.StartGamePlateViewPrefab);
            // ElementViewFactory is handed the IElement model. Callers therefore ask for an
            // element view by model rather than by concrete view type.
            Container.BindFactory<IElement, BaseElementView, BaseElementView.Factory>().FromFactory<ElementViewFactory>();
            Container.BindFactory<IFloor, BaseFloorView, BaseFloorView.Factory>().FromFactory<FloorViewFactory>();
            // WithInitialSize prebuilds that many instances: 1 sun, 5 rays, 3 bombs and 10 glows.
            // Pools without it start empty and grow as views are spawned.
            Container.BindFactory<SunView, SunView.Factory>().FromPoolableMemoryPool<SunView, SunViewPool>(poolBinder => poolBinder.WithInitialSize(1).FromComponentInNewPrefab(_settings.SunViewPrefab));
            Container.BindFactory<SunRayView, SunRayView.Factory>().FromPoolableMemoryPool<SunRayView, SunRayViewPool>(poolBinder => poolBinder.WithInitialSize(5).FromComponentInNewPrefab(_settings.SunRayViewPrefab));
            Container.BindFactory<BombView, BombView.Factory>().FromPoolableMemoryPool<BombView, BombViewPool>(poolBinder => poolBinder.WithInitialSize(3).FromComponentInNewPrefab(_settings.BombViewPrefab));
            Container.BindFactory<BombGlowView, BombGlowView.Factory>().FromPoolableMemoryPool<BombGlowView, BombGlowViewPool>(poolBinder => poolBinder.WithInitialSize(10).FromComponentInNewPrefab(_settings.BombGlowViewPrefab));
            Container.BindFactory<ChipView, ChipView.Factory>().FromPoolableMemoryPool<ChipView, ChipViewPool>(poolBinder => poolBinder.FromComponentInNewPrefab(_settings.ChipViewPrefab));
            Container.BindFactory<MarkedChipView, MarkedChipView.Factory>().FromPoolableMemoryPool<MarkedChipView, MarkedChipViewPool>(poolBinder => poolBinder.FromComponentInNewPrefab(_settings.MarkedChipViewPrefab));
            Container.BindFactory<FloatView, FloatView.Factory>().FromPoolableMemoryPool<FloatView, FloatViewPool>(poolBinder => poolBinder.FromComponentInNewPrefab(_settings.FloatViewPrefab));
            // Not pooled, so each Create instantiates a new copy of the prefab.
            Container.BindFactory<DirtView, DirtView.Factory>().FromComponentInNewPrefab(_settings.DirtViewPrefab);
            Container.BindFactory<RockView, RockView.Factory>().FromComponentInNewPrefab(_settings.RockViewPrefab);
            Container.BindFactory<TrashView, TrashView.Factory>().FromPoolableMemoryPool<TrashView, TrashViewPool>(poolBinder => poolBinder.FromComponentInNewPrefab(_settings.TrashViewPrefab));
            Container.BindFactory<ShellView, ShellView.Factory>().FromComponentInNewPrefab(_settings.ShellViewPrefab);
            Container.BindFactory<TreasureView, TreasureView.Factory>().FromComponentInNewPrefab(_settings.TreasureViewPrefab);
            Container.BindFactory<PlagueView, PlagueView.Factory>().FromPoolableMemoryPool<PlagueView, PlagueViewPool>(poolBinder => poolBinder.FromComponentInNewPrefab(_settings.PlagueViewPrefab));
            Container.BindFactory<PlagueFactoryView, PlagueFactoryView.Factory>().FromComponentInNewPrefab(_settings.PlagueFactoryViewPrefab);
            Container.BindFactory<ScrewView, ScrewView.Factory>().FromComponentInNewPrefab(_settings.ScrewViewPrefab);
            Container.BindFactory<TileView, TileView.Factory>().FromComponentInNewPrefab(_settings.TileViewPrefab);
            Container.BindFactory<BoxDecoratorView, BoxDecoratorView.Factory>().FromComponentInNewPrefab(_settings.BoxDecoratorViewPrefab);
            Container.BindFactory<DirtDecoratorView, DirtDecoratorView.Factory>().FromComponentInNewPrefab(_settings.DirtDecoratorViewPrefab);
            Container.BindFactory<IceDecoratorView, IceDecoratorView.Factory>().FromComponentInNewPrefab(_settings.IceDecoratorViewPrefab);
            Container.BindFactory<RopeDecoratorView, RopeDecoratorView.Factory>().FromComponentInNewPrefab(_settings.RopeDecoratorViewPrefab);
            Container.BindFactory<SunParticlesView, SunParticlesView.Factory>().FromComponentInNewPrefab(_settings.SunParticlesViewPrefab);
            // The same factory type is bound twice, once per id. Injection points must name Entry
            // or Exit to get the matching prefab, since an injection without an id matches neither
            // binding.
            Container.BindFactory<PortalView, PortalView.Factory>().WithId("Entry").FromComponentInNewPrefab(_settings.PortalEntryViewPrefab);
            Container.BindFactory<PortalView, PortalView.Factory>().WithId("Exit").FromComponentInNewPrefab(_settings.PortalExitViewPrefab);
            // Each popup id maps to its own prefab. The strings must match the ids used where
            // these factories are injected.
            Container.BindFactory<PopupMessageView, PopupMessageView.Factory>().WithId("LevelCompleted").FromComponentInNewPrefab(_settings.LevelCompletedPopupMessageViewPrefab);
            Container.BindFactory<PopupMessageView, PopupMessageView.Factory>().WithId("NoMoves").FromComponentInNewPrefab(_settings.NoMovesPopupMessageViewPrefab);
            Container.BindFactory<PopupMessageView, PopupMessageView.Factory>().WithId("Reshuffle").FromComponentInNewPrefab(_settings.ReshufflePopupMessageViewPrefab);
            Container.BindFactory<PopupMessageView, PopupMessageView.Factory>().WithId("Nice").FromComponentInNewPrefab(_settings.NicePopupMessageViewPrefab);
            Container.BindFactory<PopupMessageView, PopupMessageView.Factory>().WithId("Amazing").FromComponentInNewPrefab(_settings.AmazingPopupMessageViewPrefab);
            Container.BindFactory<PopupMessageView, PopupMessageView.Factory>().WithId("Boom").FromComponentInNewPrefab(_settings.BoomPopupMessageViewPrefab);
            Container.BindFactory<PopupMessageView, PopupMessageView.Factory>().WithId("BoomX").FromComponentInNewPrefab(_settings.BoomXPopupMessageViewPrefab);
            // TaskViewFactory is one cached instance that receives the whole TaskViewPrefabs array
            // and builds a view for the ITask it is given.
            Container.BindFactory<ITask, BaseTaskView, BaseTaskView.Factory>().FromIFactory(binding => binding.To<TaskViewFactory>().AsCached().WithArguments(_settings.TaskViewPrefabs));
            Container.BindFactory<BoosterType, BoosterAnimationView, BoosterAnimationView.Factory>().FromIFactory(binding => binding.To<BoosterAnimationViewFactory>().AsCached().WithArguments(_settings.BoosterAnimationViewPrefabs));
            Container.BindFactory<TaskChestView, TaskChestView.Factory>().FromPoolableMemoryPool<TaskChestView, TaskChestViewPool>(poolBinder => poolBinder.FromComponentInNewPrefab(_settings.TaskChestViewPrefab));
            Container.BindFactory<TaskShellView, TaskShellView.Factory>().FromPoolableMemoryPool<TaskShellView, TaskShellViewPool>(poolBinder => poolBinder.FromComponentInNewPrefab(_settings.TaskShellViewPrefab));
            Container.BindFactory<TaskFloatView, TaskFloatView.Factory>().FromPoolableMemoryPool<TaskFloatView, TaskFloatViewPool>(poolBinder => poolBinder.FromComponentInNewPrefab(_settings.TaskFloatViewPrefab));
            // Windows are requested by System.Type. WindowFactory receives the WindowPrefabs array
            // to build from.
            Container.BindFactory<System.Type, BaseWindow, BaseWindow.Factory>().FromIFactory(binding => binding.To<WindowFactory>().AsCached().WithArguments(_settings.WindowPrefabs));
        }
    }
}
