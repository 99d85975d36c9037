/*
 * Declares the installer's inspector settings and the private pool classes its bindings use. The
 * settings are a serializable block of prefab references grouped under Unity headers. Each pool
 * subclass fixes MonoPoolableMemoryPool to one view type so Zenject can bind it by that type. The
 * pool passes itself as the IMemoryPool argument when a view is spawned, which lets the view
 * despawn itself back into the same pool.
 */
using Zenject;
using UnityEngine;
using System;

namespace ObroMex.Match3
{
    public partial class MonoGameInstaller : MonoInstaller
    {
        /// <summary>
        /// [Serializable] lets Unity show and save this nested class inside the installer
        /// component. Only its public fields are edited there.
        /// </summary>
        [Serializable]
        public class Settings
        {
            [Header("Elements")]
            public SunView SunViewPrefab;
            public SunRayView SunRayViewPrefab;
            public BombView BombViewPrefab;
            public BombGlowView BombGlowViewPrefab;
            public ChipView ChipViewPrefab;
            public FloatView FloatViewPrefab;
            public MarkedChipView MarkedChipViewPrefab;
            public DirtView DirtViewPrefab;
            public RockView RockViewPrefab;
            public TrashView TrashViewPrefab;
            public ShellView ShellViewPrefab;
            public TreasureView TreasureViewPrefab;
            public PlagueView PlagueViewPrefab;
            public PlagueFactoryView PlagueFactoryViewPrefab;
            public ScrewView ScrewViewPrefab;
            public TileView TileViewPrefab;
            public BoxDecoratorView BoxDecoratorViewPrefab;
            public DirtDecoratorView DirtDecoratorViewPrefab;
            public IceDecoratorView IceDecoratorViewPrefab;
            public RopeDecoratorView RopeDecoratorViewPrefab;

            [Header("Portals")]
            public PortalView PortalEntryViewPrefab;
            public PortalView PortalExitViewPrefab;

            [Header("Messages")]
            public PopupMessageView LevelCompletedPopupMessageViewPrefab;
            public PopupMessageView NoMovesPopupMessageViewPrefab;
            public PopupMessageView ReshufflePopupMessageViewPrefab;
            public PopupMessageView NicePopupMessageViewPrefab;
            public PopupMessageView AmazingPopupMessageViewPrefab;
            public PopupMessageView BoomPopupMessageViewPrefab;
            public PopupMessageView BoomXPopupMessageViewPrefab;

            [Header("Tasks")]
            public BaseTaskView[] TaskViewPrefabs;
            public TaskChestView TaskChestViewPrefab;
            public TaskShellView TaskShellViewPrefab;
            public TaskFloatView TaskFloatViewPrefab;

            [Header("Boosters")]
            public BoosterAnimationView[] BoosterAnimationViewPrefabs;

            [Header("Other")]
            public StartGamePlateView StartGamePlateViewPrefab;
            public SunParticlesView SunParticlesViewPrefab;

            [Header("Windows")]
            public BaseWindow[] WindowPrefabs;
        }

        /// <summary>
        /// Empty subclasses: MonoPoolableMemoryPool activates a view's GameObject on spawn and
        /// deactivates it on despawn. Each class name gives its pool a distinct type for
        /// FromPoolableMemoryPool.
        /// </summary>
        private class ChipViewPool : MonoPoolableMemoryPool<IMemoryPool, ChipView>
        {
        }

        private class MarkedChipViewPool : MonoPoolableMemoryPool<IMemoryPool, MarkedChipView>
        {
        }

        private class FloatViewPool : MonoPoolableMemoryPool<IMemoryPool, FloatView>
        {
        }

        private class SunViewPool : MonoPoolableMemoryPool<IMemoryPool, SunView>
        {
        }

        private class SunRayViewPool : MonoPoolableMemoryPool<IMemoryPool, SunRayView>
        {
        }

        private class BombViewPool : MonoPoolableMemoryPool<IMemoryPool, BombView>
        {
        }

        private class BombGlowViewPool : MonoPoolableMemoryPool<IMemoryPool, BombGlowView>
        {
        }

        private class TrashViewPool : MonoPoolableMemoryPool<IMemoryPool, TrashView>
        {
        }

        private class TaskChestViewPool : MonoPoolableMemoryPool<IMemoryPool, TaskChestView>
        {
        }

        private class TaskShellViewPool : MonoPoolableMemoryPool<IMemoryPool, TaskShellView>
        {
        }

        private class TaskFloatViewPool : MonoPoolableMemoryPool<IMemoryPool, TaskFloatView>
        {
        }

        /// <summary>
        /// Though private, this pool is visible to InstallBindings because both halves belong to
        /// the same partial class.
        /// </summary>
        private class PlagueViewPool : MonoPoolableMemoryPool<IMemoryPool, PlagueView>
        {
        }
    }
}
