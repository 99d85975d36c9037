// Stands in for the Spine runtime's Skeleton (Spine): alpha, skin name and bones; poses are not computed.
namespace Spine
{
    using System.Collections.Generic;

    public class Skeleton
    {
        private readonly Dictionary<string, Bone> _bones = new Dictionary<string, Bone>();

        internal Skeleton(string skinName)
        {
            Data = new SkeletonData();
            SkinName = skinName;
        }

        internal string SkinName { get; private set; }

        public SkeletonData Data { get; private set; }

        public float A { get; set; } = 1f;

        public void SetSkin(string skinName)
        {
            SkinName = skinName;
        }

        public void SetToSetupPose()
        {
        }

        public void SetSlotsToSetupPose()
        {
        }

        public Bone FindBone(string boneName)
        {
            Bone bone;
            if (!_bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone();
                _bones[boneName] = bone;
            }
            return bone;
        }
    }
}
