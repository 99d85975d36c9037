// Stand-in for Unity's UnityEngine.UI.VertexHelper: takes vertices and triangles and keeps nothing (nothing is drawn).
namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear()
        {
        }

        public void AddVert(UIVertex v)
        {
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
        }
    }
}
