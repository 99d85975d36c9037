// Stand-in for Unity's Color, Rect and Bounds value types.
namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        public Vector2 size => new Vector2(width, height);
        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);
        public Vector2 min => new Vector2(xMin, yMin);
        public Vector2 max => new Vector2(xMax, yMax);

        // Setting a min edge keeps the max edge where it was.
        public float xMin
        {
            get => x;
            set
            {
                width = xMax - value;
                x = value;
            }
        }

        public float yMin
        {
            get => y;
            set
            {
                height = yMax - value;
                y = value;
            }
        }

        public float xMax { get => x + width; set => width = value - x; }
        public float yMax { get => y + height; set => height = value - y; }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        /// <summary>
        /// These are get-only in this stub, while Unity's Bounds lets center and size be set.
        /// </summary>
        public Vector3 center { get; }
        public Vector3 size { get; }

        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 half = size * 0.5f;
            return new Vector3(Mathf.Clamp(point.x, center.x - half.x, center.x + half.x), Mathf.Clamp(point.y, center.y - half.y, center.y + half.y),
                Mathf.Clamp(point.z, center.z - half.z, center.z + half.z));
        }
    }
}
