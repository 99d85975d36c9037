// Stands in for the Spine runtime's SkeletonData (Spine): with no data loaded, every animation asked for exists.
namespace Spine
{
    public class SkeletonData
    {
        internal SkeletonData()
        {
        }

        public Animation FindAnimation(string animationName)
        {
            return new Animation(animationName);
        }
    }
}
