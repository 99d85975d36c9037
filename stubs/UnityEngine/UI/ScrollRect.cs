// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds its scroll position.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition { get; set; }
    }
}
