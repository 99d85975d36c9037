/*
 * Batches textured quads into a single mesh on the attached MeshFilter. Callers call Reset, then
 * DrawSprite once per quad, then UpdateMesh. _offset counts the quads drawn since the last Reset.
 * The buffers grow when needed and never shrink. The material is built from the shader on the
 * first DrawSprite and takes that sprite's texture, which every later quad is then rendered with.
 */
using UnityEngine;
using System;

namespace ObroMex {

    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class MeshGraphics : MonoBehaviour {
        
        #pragma warning disable 0649

        [SerializeField]
        private Shader _shader;

        /// <summary>
        /// Initial vertex capacity. Triangle indices get 6 slots per 4 vertices, so a value of 400
        /// allocates 600 indices.
        /// </summary>
        [SerializeField]
        private int _defaultMeshSize;

        #pragma warning restore 0649

        private Vector3[] _vertices;

        private Vector2[] _uv;

        private int[] _triangles;

        private int _offset;

        private Mesh _mesh;

        private bool _materialInstalled;

        private MeshRenderer _renderer;

        private void Awake() {
            _mesh = GetComponent<MeshFilter>().mesh;
            _renderer = GetComponent<MeshRenderer>();
            _vertices = new Vector3[_defaultMeshSize];
            _uv = new Vector2[_defaultMeshSize];
            _triangles = new int[_defaultMeshSize / 4 * 6];
        }

        public void DrawSprite(Sprite sprite, Rect screenRect, Rect sourceRect, bool flipHorizontal = false, bool flipVertical = false, bool rotate = false) {
            if (!_materialInstalled) {
                var material = new Material(_shader);
                material.mainTexture = sprite.texture;
                _renderer.material = material;
                _materialInstalled = true;
            }
            // Each quad owns 4 consecutive vertices and 6 consecutive triangle indices, starting
            // at _offset times those counts.
            int lastVertex = _offset * 4;
            int lastTriangle = _offset * 6;
            if (_vertices.Length < lastVertex + 4) {
                // Grows the vertex buffer by a quarter of its length, and by at least one quad.
                // For example, 400 becomes 500. The uv buffer is resized to match so both stay the
                // same length.
                int size = Math.Max(4, _vertices.Length / 4);
                Array.Resize(ref _vertices, _vertices.Length + size);
                Array.Resize(ref _uv, _vertices.Length);
            }
            if (_triangles.Length < lastTriangle + 6) {
                // Grows the index buffer by a quarter, rounded down to a multiple of 3, and by at
                // least one quad's 6 indices. For example, 600 grows by 150 to 750.
                int size = Math.Max(6, _triangles.Length / 12 * 3);
                Array.Resize(ref _triangles, _triangles.Length + size);
            }
            // Corner order is lower-left, lower-right, upper-left, upper-right, with y pointing
            // up. The uv writes and triangle indices below depend on this order.
            _vertices[lastVertex] = new Vector2(screenRect.x, screenRect.y);
            _vertices[lastVertex + 1] = new Vector2(screenRect.xMax, screenRect.y);
            _vertices[lastVertex + 2] = new Vector2(screenRect.x, screenRect.yMax);
            _vertices[lastVertex + 3] = new Vector2(screenRect.xMax, screenRect.yMax);
            var spriteRect = sprite.rect;
            // sourceRect is measured in pixels from the sprite's origin inside its texture, and
            // the result is then normalised by the texture size. For example, a sprite at x 64 in
            // a 256-wide texture with a source running from 0 to 32 maps to u 0.25 to 0.375.
            Vector2 topLeftUV = new Vector2(spriteRect.x + sourceRect.x, spriteRect.y + sourceRect.y);
            Vector2 topRightUV = new Vector2(spriteRect.x + sourceRect.xMax, spriteRect.y + sourceRect.y);
            Vector2 bottomLeftUV = new Vector2(spriteRect.x + sourceRect.x, spriteRect.y + sourceRect.yMax);
            Vector2 bottomRightUV = new Vector2(spriteRect.x + sourceRect.xMax, spriteRect.y + sourceRect.yMax);
            Texture2D texture = sprite.texture;
            Vector2 uvNormalizeVector = new Vector2(1 / (float) texture.width, 1 / (float) texture.height);
            topLeftUV.Scale(uvNormalizeVector);
            topRightUV.Scale(uvNormalizeVector);
            bottomLeftUV.Scale(uvNormalizeVector);
            bottomRightUV.Scale(uvNormalizeVector);
            if (flipHorizontal) {
                Vector2 uv = topLeftUV;
                topLeftUV = topRightUV;
                topRightUV = uv;
                uv = bottomLeftUV;
                bottomLeftUV = bottomRightUV;
                bottomRightUV = uv;
            }
            if (flipVertical) {
                Vector2 uv = topLeftUV;
                topLeftUV = bottomLeftUV;
                bottomLeftUV = uv;
                uv = topRightUV;
                topRightUV = bottomRightUV;
                bottomRightUV = uv;
            }
            // Rotation moves each uv one corner around the quad. Because it runs after the flips,
            // it acts on the already mirrored coordinates.
            if (rotate) {
                Vector2 uv = topLeftUV;
                topLeftUV = topRightUV;
                topRightUV = bottomRightUV;
                bottomRightUV = bottomLeftUV;
                bottomLeftUV = uv;
            }
            _uv[lastVertex] = topLeftUV;
            _uv[lastVertex + 1] = topRightUV;
            _uv[lastVertex + 2] = bottomLeftUV;
            _uv[lastVertex + 3] = bottomRightUV;
            // Two triangles, (0,2,1) and (2,3,1), cover the quad. Both wind clockwise when viewed
            // with x to the right and y up.
            _triangles[lastTriangle] = lastVertex;
            _triangles[lastTriangle + 1] = lastVertex + 2;
            _triangles[lastTriangle + 2] = lastVertex + 1;
            _triangles[lastTriangle + 3] = lastVertex + 2;
            _triangles[lastTriangle + 4] = lastVertex + 3;
            _triangles[lastTriangle + 5] = lastVertex + 1;
            ++_offset;
        }

        /// <summary>
        /// Only rewinds the quad counter. Old data stays in the buffers until it is overwritten or
        /// cleared by UpdateMesh.
        /// </summary>
        public void Reset() {
            _offset = 0;
        }

        public void UpdateMesh() {
            int lastVertex = _offset * 4;
            int lastTriangle = _offset * 6;
            // Zeroing the unused tail turns leftover triangles into degenerate all-zero indices.
            // This makes quads from an earlier, larger frame disappear. The uv tail is left as it
            // is, because no triangle references it any more.
            Array.Clear(_vertices, lastVertex, _vertices.Length - lastVertex);
            Array.Clear(_triangles, lastTriangle, _triangles.Length - lastTriangle);
            // Clearing before the new arrays are assigned stops Unity from checking the new vertex
            // array against the previous triangle indices.
            _mesh.Clear();
            _mesh.vertices = _vertices;
            _mesh.uv = _uv;
            _mesh.triangles = _triangles;
            _mesh.RecalculateNormals();
        }
    }
}
