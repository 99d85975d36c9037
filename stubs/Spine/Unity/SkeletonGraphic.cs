// Stands in for spine-unity's SkeletonGraphic (Spine.Unity): a UI graphic holding a skeleton and its AnimationState, advanced each frame.
namespace Spine.Unity
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SkeletonGraphic : MaskableGraphic
    {
        public string initialSkinName;

        private Spine.AnimationState _state;
        private Spine.Skeleton _skeleton;

        public SkeletonGraphic()
        {
            Build();
        }

        public Spine.AnimationState AnimationState => _state;

        public Spine.Skeleton Skeleton => _skeleton;

        /// <summary>Rebuilds the skeleton (initial skin) and a fresh AnimationState; without overwrite only when missing.</summary>
        public void Initialize(bool overwrite)
        {
            if (overwrite || _state == null || !ReferenceEquals(_state.Owner, this))
            {
                Build();
            }
        }

        private void Awake()
        {
            // A copy made by Instantiate gets its own skeleton and state.
            Initialize(false);
        }

        private void Update()
        {
            _state.Update(Time.deltaTime);
            _state.Apply(_skeleton);
        }

        private void Build()
        {
            _skeleton = new Spine.Skeleton();
            _state = new Spine.AnimationState(this);
        }
    }
}
