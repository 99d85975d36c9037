// Stand-in for Unity's rendering types (Sprite, Texture2D, Material, Shader, renderers, Mesh, Camera): they hold values and draw nothing.
namespace UnityEngine
{
    /// <summary>Textures here are 1x1 placeholders.</summary>
    public sealed class Texture2D : Object
    {
        internal Texture2D()
        {
        }

        public int width => 1;

        public int height => 1;
    }

    /// <summary>A blank placeholder: a 1x1 texture and a 1x1 rect.</summary>
    public sealed class Sprite : Object
    {
        private Sprite()
        {
            texture = new Texture2D();
            rect = new Rect(0f, 0f, 1f, 1f);
        }

        internal static Sprite Placeholder(string name)
        {
            var sprite = new Sprite();
            sprite.name = name;
            return sprite;
        }

        public Rect rect { get; }

        public Texture2D texture { get; }
    }

    public sealed class Shader : Object
    {
        private Shader()
        {
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
        }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public Texture2D mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        private Material m_Material;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        /// <summary>The renderer's own material, made on first use as Unity does.</summary>
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material(null)); }
            set { m_Material = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        public int[] triangles { get; set; } = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        public void RecalculateNormals()
        {
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;

        public Mesh mesh
        {
            get { return m_Mesh ?? (m_Mesh = new Mesh()); }
        }
    }

    /// <summary>
    /// Screen and world coordinates are the same here (identity mapping), so a point's screen x/y
    /// are its world x/y; z passes through.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private static Camera s_Main;

        /// <summary>No scene holds a camera here: a placeholder camera on its own object, made
        /// again when the old one was destroyed.</summary>
        public static Camera main => StandIn.Engine.Placeholder(ref s_Main, "Main Camera");

        public float orthographicSize { get; set; } = 5f;

        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }
    }
}
