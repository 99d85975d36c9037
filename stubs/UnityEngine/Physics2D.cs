// Stand-in for Unity's 2D physics (colliders, Physics2D raycasts, RaycastHit2D, LayerMask): raycasts hit nothing.
using System.Collections.Generic;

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

    public struct LayerMask
    {
        private static readonly List<string> s_Layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null
        };

        /// <summary>Built-in layers keep their Unity numbers; any other name gets the next user
        /// layer (8 upwards) the first time it is asked for.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }

            var index = s_Layers.IndexOf(layerName);
            if (index < 0 && s_Layers.Count < 32)
            {
                s_Layers.Add(layerName);
                index = s_Layers.Count - 1;
            }

            return index;
        }

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var name in layerNames)
            {
                var layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }

            return mask;
        }
    }
}
