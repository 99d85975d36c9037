/*
 * Draws autotiled regions from a boolean grid as quads through the MeshGraphics component. For
 * each grid corner, it picks a tile set based on which of the four cells touching that corner are
 * filled. Callers call Clear, then DrawMap or DrawSeparateBlock, then Flush to upload the mesh.
 * Each set is an array of variants, and one variant is picked at random per placement. A Tile can
 * mirror or rotate its sprite's uvs. DrawMap can also draw fill tiles on each filled cell before
 * or after the corner pass, or skip them.
 */
using UnityEngine;
using System;

namespace ObroMex {
    [RequireComponent(typeof(MeshGraphics))]
    public class TileMap : MonoBehaviour
    {
        #pragma warning disable 0649

        /// <summary>
        /// Grid spacing and the size of every drawn quad, in local units.
        /// </summary>
        [SerializeField]
        private Vector2 _tileSize;

        [Header("Tiles")]
        [SerializeField]
        private Tile[] _topSideTiles;

        [SerializeField]
        private Tile[] _rightSideTiles;

        [SerializeField]
        private Tile[] _bottomSideTiles;

        [SerializeField]
        private Tile[] _leftSideTiles;

        [SerializeField]
        private Tile[] _topLeftCornerTiles;

        [SerializeField]
        private Tile[] _topRightCornerTiles;

        [SerializeField]
        private Tile[] _bottomRightCornerTiles;

        [SerializeField]
        private Tile[] _bottomLeftCornerTiles;

        [SerializeField]
        private Tile[] _topLeftInnerCornerTiles;

        [SerializeField]
        private Tile[] _topRightInnerCornerTiles;

        [SerializeField]
        private Tile[] _bottomRightInnerCornerTiles;

        [SerializeField]
        private Tile[] _bottomLeftInnerCornerTiles;

        [SerializeField]
        private Tile[] _leftConnectionTiles;

        [SerializeField]
        private Tile[] _rightConnectionTiles;

        [SerializeField]
        private Tile[] _centerTiles;

        [SerializeField]
        private Tile[] _fillTiles;

        #pragma warning restore 0649

        private MeshGraphics _meshGraphics;

        /// <summary>
        /// One generator is shared by all placements. Each redraw therefore picks new variants, so
        /// a map rebuilt every frame can change its variants from frame to frame.
        /// </summary>
        private System.Random _random;

        public Vector2 TileSize {
            get { return _tileSize; }
            set { _tileSize = value; }
        }

        public Tile[] TopSideTiles {
            get { return _topSideTiles; }
            set { _topSideTiles = value; }
        }

        public Tile[] RightSideTiles {
            get { return _rightSideTiles; }
            set { _rightSideTiles = value; }
        }

        public Tile[] BottomSideTiles {
            get { return _bottomSideTiles; }
            set { _bottomSideTiles = value; }
        }

        public Tile[] LeftSideTiles {
            get { return _leftSideTiles; }
            set { _leftSideTiles = value; }
        }

        public Tile[] TopLeftCornerTiles {
            get { return _topLeftCornerTiles; }
            set { _topLeftCornerTiles = value; }
        }

        public Tile[] TopRightCornerTiles {
            get { return _topRightCornerTiles; }
            set { _topRightCornerTiles = value; }
        }

        public Tile[] BottomRightCornerTiles {
            get { return _bottomRightCornerTiles; }
            set { _bottomRightCornerTiles = value; }
        }

        public Tile[] BottomLeftCornerTiles {
            get { return _bottomLeftCornerTiles; }
            set { _bottomLeftCornerTiles = value; }
        }

        public Tile[] TopLeftInnerCornerTiles {
            get { return _topLeftInnerCornerTiles; }
            set { _topLeftInnerCornerTiles = value; }
        }

        public Tile[] TopRightInnerCornerTiles {
            get { return _topRightInnerCornerTiles; }
            set { _topRightInnerCornerTiles = value; }
        }

        public Tile[] BottomRightInnerCornerTiles {
            get { return _bottomRightInnerCornerTiles; }
            set { _bottomRightInnerCornerTiles = value; }
        }

        public Tile[] BottomLeftInnerCornerTiles {
            get { return _bottomLeftInnerCornerTiles; }
            set { _bottomLeftInnerCornerTiles = value; }
        }

        public Tile[] LeftConnectionTiles {
            get { return _leftConnectionTiles; }
            set { _leftConnectionTiles = value; }
        }

        public Tile[] RightConnectionTiles {
            get { return _rightConnectionTiles; }
            set { _rightConnectionTiles = value; }
        }

        public Tile[] CenterTiles {
            get { return _centerTiles; }
            set { _centerTiles = value; }
        }

        public Tile[] FillTiles {
            get { return _fillTiles; }
            set { _fillTiles = value; }
        }

        private void Awake() {
            _meshGraphics = GetComponent<MeshGraphics>();
            _random = new System.Random();
        }

        /// <summary>
        /// The array must hold at least one tile, because Next(0, Length) on an empty array still
        /// returns 0, which is then out of range.
        /// </summary>
        private void DrawRandomTile(Tile[] tiles, Vector3 position) {
            DrawTile(tiles[_random.Next(0, tiles.Length)], position);
        }

        /// <summary>
        /// The quad is centred on the given position and always uses the sprite's full rect as its
        /// source.
        /// </summary>
        private void DrawTile(Tile tile, Vector2 position) {
            _meshGraphics.DrawSprite(
                sprite: tile.Sprite,
                screenRect: new Rect(position - _tileSize / 2, _tileSize),
                sourceRect: new Rect(Vector2.zero, tile.Sprite.rect.size),
                flipHorizontal: tile.FlipHorizontal,
                flipVertical: tile.FlipVertical,
                rotate: tile.Rotate
            );
        }

        /// <summary>
        /// Surrounds a single cell centred at the given position with the four outer-corner sets,
        /// each placed half a tile away diagonally. All four sets must be non-empty.
        /// </summary>
        public void DrawSeparateBlock(Vector2 position) {
            float halfTileWidth = _tileSize.x / 2;
            float halfTileHeight = _tileSize.y / 2;
            DrawRandomTile(_bottomLeftCornerTiles, position + new Vector2(-halfTileWidth, -halfTileHeight));
            DrawRandomTile(_bottomRightCornerTiles, position + new Vector2(halfTileWidth, -halfTileHeight));
            DrawRandomTile(_topLeftCornerTiles, position + new Vector2(-halfTileWidth, halfTileHeight));
            DrawRandomTile(_topRightCornerTiles, position + new Vector2(halfTileWidth, halfTileHeight));
        }

        public void DrawMap(bool[,] map, FillTilesDrawMode fillTilesDrawMode = FillTilesDrawMode.Ignore) {
            int width = map.GetLength(0);
            int height = map.GetLength(1);
            // Fill tiles are centred on cell centres, which are half a tile in from the cell's
            // lower grid corner. For example, cell (2, 1) with 1x1 tiles sits at (2.5, 1.5).
            // Unlike the corner sets, FillTiles is not checked for being empty.
            if (fillTilesDrawMode == FillTilesDrawMode.Before) {
                for (int x = 0; x < width; ++x) {
                    for (int y = 0; y < height; ++y) {
                        if (map[x, y]) {
                            DrawRandomTile(FillTiles, Vector2.Scale(_tileSize, new Vector2(x, y)) + _tileSize / 2);
                        }
                    }
                }
            }
            // Visits (width+1) by (height+1) grid points. Point (x, y) is the shared corner of
            // cells (x-1, y) and (x, y), which the code names top, and cells (x-1, y-1) and (x,
            // y-1), which it names bottom. Cells outside the grid count as empty.
            for (int x = 0; x <= width; ++x) {
                for (int y = 0; y <= height; ++y) {
                    bool leftTop = x > 0 && y < height && map[x - 1, y];
                    bool rightTop = x < width && y < height && map[x, y];
                    bool leftBottom = x > 0 && y > 0 && map[x - 1, y - 1];
                    bool rightBottom = x < width && y > 0 && map[x, y - 1];
                    Tile[] tiles = null;
                    // The branches cover 15 of the 16 fill patterns, and all-empty draws nothing.
                    // For example, if only cell (x, y-1) is filled, point (x, y) is that cell's
                    // upper-left corner and takes _topLeftCornerTiles. The two diagonal pairs take
                    // the connection sets.
                    if (leftTop && rightTop && leftBottom && rightBottom) {
                        tiles = _centerTiles;
                    } else if (leftTop && !rightTop && rightBottom && !leftBottom) {
                        tiles = _leftConnectionTiles;
                    } else if (!leftTop && rightTop && !rightBottom && leftBottom) {
                        tiles = _rightConnectionTiles;
                    } else if (leftTop && !rightTop && rightBottom && leftBottom) {
                        tiles = _topRightInnerCornerTiles;
                    } else if (leftTop && rightTop && !rightBottom && leftBottom) {
                        tiles = _bottomRightInnerCornerTiles;
                    } else if (leftTop && rightTop && rightBottom && !leftBottom) {
                        tiles = _bottomLeftInnerCornerTiles;
                    } else if (!leftTop && rightTop && rightBottom && leftBottom) {
                        tiles = _topLeftInnerCornerTiles;
                    } else if (!leftTop && !rightTop && rightBottom && !leftBottom) {
                        tiles = _topLeftCornerTiles;
                    } else if (!leftTop && !rightTop && !rightBottom && leftBottom) {
                        tiles = _topRightCornerTiles;
                    } else if (leftTop && !rightTop && !rightBottom && !leftBottom) {
                        tiles = _bottomRightCornerTiles;
                    } else if (!leftTop && rightTop && !leftBottom && !rightBottom) {
                        tiles = _bottomLeftCornerTiles;
                    } else if (!leftTop && !rightTop && rightBottom && leftBottom) {
                        tiles = _topSideTiles;
                    } else if (leftTop && !rightTop && !rightBottom && leftBottom) {
                        tiles = _rightSideTiles;
                    } else if (leftTop && rightTop && !rightBottom && !leftBottom) {
                        tiles = _bottomSideTiles;
                    } else if (!leftTop && rightTop && rightBottom && !leftBottom) {
                        tiles = _leftSideTiles;
                    }
                    // A set that is null or empty is skipped, so leaving a set empty draws nothing
                    // for that pattern.
                    if (tiles != null && tiles.Length > 0) {
                        // Corner-pass tiles are centred on the grid point (x * tile width, y *
                        // tile height) rather than on a cell centre, so each one straddles four
                        // cells.
                        DrawRandomTile(tiles, Vector2.Scale(_tileSize, new Vector2(x, y)));
                    }
                }
            }
            // After mode draws the fill tiles last, so they appear over the corner tiles that
            // share the same mesh.
            if (fillTilesDrawMode == FillTilesDrawMode.After) {
                for (int x = 0; x < width; ++x) {
                    for (int y = 0; y < height; ++y) {
                        if (map[x, y]) {
                            DrawRandomTile(FillTiles, Vector2.Scale(_tileSize, new Vector2(x, y)) + _tileSize / 2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clear only rewinds the mesh builder, and nothing becomes visible until Flush uploads the
        /// quads drawn since then.
        /// </summary>
        public void Clear() {
            _meshGraphics.Reset();
        }

        public void Flush() {
            _meshGraphics.UpdateMesh();
        }

        /// <summary>
        /// A serialisable tile variant edited in the inspector. Its flags are passed straight to
        /// DrawSprite, where the flips are applied before the rotation.
        /// </summary>
        [Serializable]
        public class Tile {
            
            public Sprite Sprite;

            public bool Rotate;

            public bool FlipHorizontal;

            public bool FlipVertical;
        }
    }
}
