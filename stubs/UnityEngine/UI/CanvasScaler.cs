// Stand-in for Unity's UnityEngine.UI.CanvasScaler: holds its settings.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight { get; set; }

        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }
}
