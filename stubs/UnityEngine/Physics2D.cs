// Stand-in for Unity's 2D physics (colliders, Physics2D raycasts, RaycastHit2D, LayerMask): raycasts hit nothing.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        /// <summary>World-space box around the collider; zero-sized at its position unless a
        /// shape gives it a size.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, ShapeSize()); }
        }

        internal virtual Vector3 ShapeSize()
        {
            return Vector3.zero;
        }

        /// <summary>Whether the point lies inside the enabled collider's box (bounds).</summary>
        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return false;
            }

            var center = transform.position;
            var size = ShapeSize();
            return (size.x > 0f || size.y > 0f)
                   && System.Math.Abs(point.x - center.x) <= size.x / 2f
                   && System.Math.Abs(point.y - center.y) <= size.y / 2f;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector3 ShapeSize()
        {
            var scale = transform.lossyScale;
            return new Vector3(size.x * scale.x, size.y * scale.y, 0f);
        }
    }

    /// <summary>Its points come from scenes not placed here, so it covers no area.</summary>
    public sealed class PolygonCollider2D : Collider2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; }
    }

    public class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D[0];
        }
    }

    /// <summary>No layers are set up here: every name is layer 0 ("Default").</summary>
    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            return 0;
        }

        public static int GetMask(params string[] layerNames)
        {
            return 1;
        }
    }
}
