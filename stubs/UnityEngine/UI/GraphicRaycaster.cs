// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: an enable flag only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
