// Stands in for the Spine runtime's Event (Spine): a named event of an animation; the stand-in raises none by itself.
namespace Spine
{
    public class Event
    {
        internal Event(EventData data)
        {
            Data = data;
        }

        public EventData Data { get; private set; }
    }
}
