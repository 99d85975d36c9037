// Stands in for spine-unity's SkeletonAnimation (Spine.Unity): a skeleton and its AnimationState, advanced each frame.
namespace Spine.Unity
{
    using System;
    using UnityEngine;

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        public string initialSkinName;

        public bool initialFlipX;

        public float timeScale = 1f;

        [NonSerialized]
        public Spine.AnimationState state;

        [NonSerialized]
        public Spine.Skeleton skeleton;

        public SkeletonAnimation()
        {
            Build();
        }

        public Spine.AnimationState AnimationState => state;

        public Spine.Skeleton Skeleton => skeleton;

        /// <summary>Rebuilds the skeleton (initial skin) and a fresh AnimationState; without overwrite only when missing.</summary>
        public void Initialize(bool overwrite)
        {
            if (overwrite || state == null || !ReferenceEquals(state.Owner, this))
            {
                Build();
            }
        }

        public void ClearState()
        {
            state.ClearTracks();
        }

        public void Update(float deltaTime)
        {
            state.Update(deltaTime * timeScale);
            state.Apply(skeleton);
        }

        private void Awake()
        {
            // A copy made by Instantiate gets its own skeleton and state.
            Initialize(false);
        }

        private void Update()
        {
            Update(Time.deltaTime);
        }

        private void Build()
        {
            skeleton = new Spine.Skeleton();
            state = new Spine.AnimationState(this);
        }
    }
}
