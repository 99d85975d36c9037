// Stands in for the Spine runtime's Animation (Spine): only its name, as the stand-in has no animation data.
namespace Spine
{
    public class Animation
    {
        internal Animation(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
