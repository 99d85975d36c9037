// Stands in for the Spine runtime's Skeleton (Spine): alpha, skin and bones; poses are not computed.
namespace Spine
{
    public class Skeleton
    {
        internal Skeleton()
        {
        }

        public SkeletonData Data { get; } = new SkeletonData();

        public float A { get; set; } = 1f;

        public void SetSkin(string skinName)
        {
        }

        public void SetToSetupPose()
        {
        }

        public void SetSlotsToSetupPose()
        {
        }

        public Bone FindBone(string boneName)
        {
            return new Bone();
        }
    }
}
