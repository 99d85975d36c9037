// Stands in for the Spine runtime's SkeletonData (Spine): with no data loaded, every animation asked for exists.
namespace Spine
{
    using System.Collections.Generic;

    public class SkeletonData
    {
        private readonly Dictionary<string, Animation> _animations = new Dictionary<string, Animation>();

        internal SkeletonData()
        {
        }

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null)
            {
                return null;
            }
            Animation animation;
            if (!_animations.TryGetValue(animationName, out animation))
            {
                animation = new Animation(animationName);
                _animations[animationName] = animation;
            }
            return animation;
        }
    }
}
