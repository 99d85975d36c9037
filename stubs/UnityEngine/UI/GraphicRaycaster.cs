// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: an enable flag only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
