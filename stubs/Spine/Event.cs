// Stands in for the Spine runtime's Event (Spine): a named event of an animation; the stand-in raises none.
namespace Spine
{
    public class Event
    {
        private Event()
        {
        }

        public EventData Data { get; }
    }
}
