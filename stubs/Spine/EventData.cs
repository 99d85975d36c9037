// Stands in for the Spine runtime's EventData (Spine): the name shared by all firings of one event.
namespace Spine
{
    public class EventData
    {
        private EventData()
        {
        }

        public string Name { get; }
    }
}
