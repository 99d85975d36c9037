// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: an enable flag only.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
