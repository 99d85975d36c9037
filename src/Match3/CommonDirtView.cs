/*
 * Draws one merged dirt layer under all registered element views by rebuilding a quad mesh on
 * every frame. Initialize sizes two occupancy grids from the field, and views are then added or
 * removed with Register and Unregister. Update maps each view's offset from this transform to a
 * grid cell and draws one dirt tile per view, trimmed on each side that faces an occupied
 * neighbour. It also adds inner-corner sprites where settled cells meet. All drawing goes through
 * the MeshGraphics component as Reset, then DrawSprite once per quad, then UpdateMesh.
 */
using ObroMex.Match3;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ObroMex.Match3 {
    [RequireComponent(typeof(MeshGraphics))]
    public class CommonDirtView : View {

        [SerializeField]
        private Vector2 _textureSize;

        [SerializeField]
        private Vector2 _tileSize;

        [SerializeField]
        private Sprite _dirtTile;

        [SerializeField]
        private Sprite _dirtInnerCornerBottomLeft;

        [SerializeField]
        private Sprite _dirtInnerCornerBottomRight;

        private List<BaseElementView> _elements;

        private Renderer _renderer;

        private MeshGraphics _graphics;

        private bool[,] _map;

        private bool[,] _staticMap;

        private Vector2Int _fieldSize;

        private bool _drawn;

        private void Awake() {
            _renderer = GetComponent<Renderer>();
            _graphics = GetComponent<MeshGraphics>();
        }

        /// <summary>
        /// Must run before Register, Unregister or Update, because the element list is only created
        /// here. It also relies on Awake having already fetched the renderer.
        /// </summary>
        public void Initialize(DataMatrix2<Slot> field) {
            _fieldSize = field.Size;
            _elements = new List<BaseElementView>();
            _map = new bool[field.Size.x, field.Size.y];
            _staticMap = new bool[field.Size.x, field.Size.y];
            _renderer.sortingOrder = FieldViewUtils.Layers.Dirt;
        }

        public void Register(BaseElementView elementView) {
            _elements.Add(elementView);
        }

        public void Unregister(BaseElementView elementView) {
            _elements.Remove(elementView);
        }

        /// <summary>
        /// Orders views by descending local y, so higher views are drawn first and lower ones
        /// overlap them. Math.Sign reduces the float difference to -1, 0 or 1, as the comparison
        /// needs. For example, a.y = 1 and b.y = 3 returns 1, which places a after b.
        /// </summary>
        private int SortingFunction(BaseElementView a, BaseElementView b) {
            return Math.Sign(b.transform.localPosition.y - a.transform.localPosition.y);
        }

        public void Update() {
            // With nothing registered, the mesh is emptied once and later frames return straight
            // away. The _drawn flag stops an empty mesh from being rebuilt every frame.
            if (_elements.Count == 0) {
                if (_drawn) {
                    _graphics.Reset();
                    _graphics.UpdateMesh();
                    _drawn = false;
                }
                return;
            }
            Array.Clear(_map, 0, _map.Length);
            Array.Clear(_staticMap, 0, _staticMap.Length);
            _graphics.Reset();
            _elements.Sort(SortingFunction);
            for (int i = 0; i < _elements.Count; i++) {
                Vector3 point = _elements[i].transform.position - transform.position;
                // The cell index truncates toward zero, so an offset of 1.7 tiles lands in column
                // 1. Every view must sit inside the field, because the index is used on _map
                // without a bounds check.
                int x = (int)(point.x / FieldViewUtils.TileSize.x);
                int y = (int)(point.y / FieldViewUtils.TileSize.y);
                _map[x, y] = true;
                // A cell counts as static when the view sits within 0.01 of its tile's vertical
                // centre. With a tile height of 1, y = 2.5 gives 2.5 % 1 = 0.5 and |0.5 - 0.5| =
                // 0, so the cell is static. A view at y = 2.8 gives 0.3, so it is not static.
                _staticMap[x, y] = Math.Abs(FieldViewUtils.TileSize.y / 2 - point.y % FieldViewUtils.TileSize.y) < 0.01f;
            }
            Vector2 tileTextureSize = _dirtTile.rect.size;
            // steepDiff is half the amount by which a dirt tile is larger than a grid tile, and
            // steepTextureDiff is the same margin in texture pixels. Each is trimmed from any side
            // that faces an occupied neighbour. For example, a tile height of 1.2 on a grid of 1
            // trims 0.1 per shared side.
            float steepDiff = (_tileSize.y - FieldViewUtils.TileSize.y) / 2;
            float steepTextureDiff = (tileTextureSize.y - _textureSize.y) / 2;
            for (int i = 0; i < _elements.Count; i++) {
                Vector2 point = _elements[i].transform.position - transform.position;
                // The quad is centred on the view and starts at the full dirt tile size.
                Rect screenRect = new Rect(point - _tileSize / 2, _tileSize); 
                Rect textureRect = new Rect(Vector2.zero, tileTextureSize);
                int x = (int)(point.x / FieldViewUtils.TileSize.x);
                int y = (int)(point.y / FieldViewUtils.TileSize.y);
                // Neighbour checks are bounds-guarded, so cells beyond the field edge count as
                // empty and keep their full overhang.
                bool topTile = y < _fieldSize.y - 1 && _map[x, y + 1];
                bool rightTile = x < _fieldSize.x - 1 && _map[x + 1, y];
                bool bottomTile = y > 0 && _map[x, y - 1];
                bool leftTile = x > 0 && _map[x - 1, y];
                if (topTile) {
                    screenRect.yMax -= steepDiff;
                    textureRect.yMax -= steepTextureDiff;
                }
                if (rightTile) {
                    screenRect.xMax -= steepDiff;
                    textureRect.xMax -= steepTextureDiff;
                }
                if (bottomTile) {
                    screenRect.yMin += steepDiff;
                    textureRect.yMin += steepTextureDiff;
                }
                if (leftTile) {
                    screenRect.xMin += steepDiff;
                    textureRect.xMin += steepTextureDiff;
                }
                _graphics.DrawSprite(_dirtTile, screenRect, textureRect);
                bool staticBlock = _staticMap[x, y];
                // Looks at cell (x, y+1), and only when topTile has already found that cell
                // occupied.
                bool bottomStaticBlock = topTile && _staticMap[x, y + 1];
                bool bottomLeftStaticBlock = y < _fieldSize.y - 1 && x > 0 && _staticMap[x - 1, y + 1];
                bool bottomRightStaticBlock = y < _fieldSize.y - 1 && x < _fieldSize.x - 1 && _staticMap[x + 1, y + 1];
                // When this cell, the cell at (x, y+1) and the cell at (x-1, y+1) are all static
                // and the left cell is empty, an inner-corner sprite fills the empty cell to the
                // left. Its one-tile quad has its minimum corner at (point.x - tile width,
                // point.y).
                if (staticBlock && bottomStaticBlock && bottomLeftStaticBlock && !leftTile) {
                    Rect innerCornerScreenRect = new Rect(new Vector2(point.x - FieldViewUtils.TileSize.x, point.y), FieldViewUtils.TileSize);
                    Rect innerCornerTextureRect = new Rect(Vector2.zero, _textureSize);
                    _graphics.DrawSprite(_dirtInnerCornerBottomLeft, innerCornerScreenRect, innerCornerTextureRect);
                }
                // Mirror of the left case: the quad's minimum corner is the view's own position,
                // which covers the empty cell to the right.
                if (staticBlock && bottomStaticBlock && bottomRightStaticBlock && !rightTile) {
                    Rect innerCornerScreenRect = new Rect(point, FieldViewUtils.TileSize);
                    Rect innerCornerTextureRect = new Rect(Vector2.zero, _textureSize);
                    _graphics.DrawSprite(_dirtInnerCornerBottomRight, innerCornerScreenRect, innerCornerTextureRect);
                }
            }
            // Uploads the quads drawn this frame and marks the mesh as non-empty for the
            // early-exit check above.
            _graphics.UpdateMesh();
            _drawn = true;
        }
    }
}
