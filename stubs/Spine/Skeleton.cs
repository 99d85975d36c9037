// Stands in for the Spine runtime's Skeleton (Spine): its alpha; with no data, skins and poses change nothing and bones sit at the origin.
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
