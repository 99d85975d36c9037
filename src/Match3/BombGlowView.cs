/*
 * Plays a one-shot glow effect on a pooled Spine skeleton. Awake caches the SkeletonAnimation and
 * Renderer on the same object, and Initialize sets the sorting order. Emit runs the emit animation
 * once and then hands the view back to its pool. OnSpawned stores the pool that Dispose despawns
 * into, and OnDespawned clears the tracks and resets the setup pose for reuse.
 */
using System.Collections;

using Spine.Unity;

using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class BombGlowView : View, IPoolable<IMemoryPool>, System.IDisposable
    {
        public class Factory : PlaceholderFactory<BombGlowView>
        {
        }

        private const string EmitAnimationName = "emit";

        private SkeletonAnimation _skeletonAnimation;
        private Renderer _renderer;

        private IMemoryPool _pool; // Used for despawn

        private void Awake()
        {
            _skeletonAnimation = GetComponent<SkeletonAnimation>();
            _renderer = GetComponent<Renderer>();
        }

        public void Initialize(int layer)
        {
            _renderer.sortingOrder = layer;
        }

        private IEnumerator EmitRoutine()
        {
            var track = _skeletonAnimation.state.SetAnimation(0, EmitAnimationName, false);
            // Applying the state now poses the skeleton on the emit clip before the coroutine
            // first yields.
            _skeletonAnimation.state.Apply(_skeletonAnimation.skeleton);
            yield return new WaitForSpineAnimationComplete(track);
            Dispose();
        }

        public void Emit()
        {
            StartCoroutine(EmitRoutine());
        }

        public void Dispose()
        {
            // Needs OnSpawned to have run, because _pool is null before spawning and after
            // despawning.
            _pool.Despawn(this);
        }

        public void OnSpawned(IMemoryPool pool)
        {
            _pool = pool;
        }

        public void OnDespawned()
        {
            _pool = null;
            _skeletonAnimation.state.ClearTracks();
            _skeletonAnimation.skeleton.SetToSetupPose();
        }
    }
}
