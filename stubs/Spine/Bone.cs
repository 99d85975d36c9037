// Stands in for the Spine runtime's Bone (Spine): world position of a bone, always the skeleton's origin here.
namespace Spine
{
    public class Bone
    {
        internal Bone()
        {
        }

        public float WorldX => 0f;

        public float WorldY => 0f;
    }
}
