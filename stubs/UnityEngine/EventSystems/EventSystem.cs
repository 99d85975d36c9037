// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: no pointer is ever over the UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static EventSystem s_current;

        /// <summary>
        /// Scenes are not placed here, so this is a placeholder event system on its own object,
        /// made again when the old one was destroyed.
        /// </summary>
        public static EventSystem current => StandIn.Engine.Placeholder(ref s_current, "EventSystem");

        public bool IsPointerOverGameObject(int pointerId = -1)
        {
            return false;
        }
    }
}
