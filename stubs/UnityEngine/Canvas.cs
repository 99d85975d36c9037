// Stand-in for Unity's Canvas, CanvasGroup, ICanvasRaycastFilter, RectTransformUtility and UIVertex: values only, nothing drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;

        public static UIVertex simpleVert => new UIVertex { color = new Color(1f, 1f, 1f) };
    }

    /// <summary>
    /// Plain math for screen-space-overlay canvases: a rect transform's world position is its
    /// screen position, scaled by its lossy scale; rotation is ignored.
    /// </summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var position = rect.position;
            var scale = rect.lossyScale;
            localPoint = new Vector2(
                scale.x != 0f ? (screenPoint.x - position.x) / scale.x : 0f,
                scale.y != 0f ? (screenPoint.y - position.y) / scale.y : 0f);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local);
            var r = rect.rect;
            return local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height;
        }
    }
}
