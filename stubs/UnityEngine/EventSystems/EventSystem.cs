// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: no pointer is ever over the UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_current;

        /// <summary>
        /// Scenes are not placed here, so this is a placeholder event system on its own object,
        /// made again when the old one was destroyed.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (s_current == null)
                {
                    s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }

                return s_current;
            }
        }

        public bool IsPointerOverGameObject(int pointerId = -1)
        {
            return false;
        }
    }
}
