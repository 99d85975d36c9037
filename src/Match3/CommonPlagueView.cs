/*
 * Draws a joined plague overlay across the cells that hold registered element views, rebuilt every
 * frame through the TileMap component. Initialize creates the element list and the occupancy grid,
 * and sets the sorting layer and the tile size. Update marks each view's grid cell and then
 * clears, draws and flushes the tile map. The tile map picks edge and corner tiles from each
 * cell's neighbour pattern.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ObroMex.Match3 {
    [RequireComponent(typeof(TileMap))]
    public class CommonPlagueView : View {

        private List<BaseElementView> _elements;

        private Renderer _renderer;

        private TileMap _tileMap;

        private bool[,] _map;

        private bool _drawn;

        private void Awake() {
            _tileMap = GetComponent<TileMap>();
            _renderer = GetComponent<Renderer>();
        }

        public void Initialize(DataMatrix2<Slot> field) {
            _elements = new List<BaseElementView>();
            _map = new bool[field.Size.x, field.Size.y];
            _renderer.sortingOrder = FieldViewUtils.Layers.Plague;
            _tileMap.TileSize = FieldViewUtils.TileSize;
        }

        public void Register(BaseElementView elementView) {
            _elements.Add(elementView);
        }

        public void Unregister(BaseElementView elementView) {
            _elements.Remove(elementView);
        }

        public void Update() {
            // With no views registered, the tile map is emptied once and later frames do nothing.
            if (_elements.Count == 0) {
                if (_drawn) {
                    _tileMap.Clear();
                    _tileMap.Flush();
                    _drawn = false;
                }
                return;
            }
            Array.Clear(_map, 0, _map.Length);
            for (int i = 0; i < _elements.Count; i++) {
                Vector3 worldPosition = _elements[i].transform.position - transform.position;
                // The cell comes from the view's offset relative to this transform. Every view
                // must lie inside the field, because the grid is indexed without a check.
                Vector2Int position2D = FieldViewUtils.ToGridCoords(worldPosition);
                _map[position2D.x, position2D.y] = true;
            }
            _tileMap.Clear();
            // Ignore mode draws only the corner, edge and centre tiles placed on grid corners, and
            // no per-cell fill tiles.
            _tileMap.DrawMap(_map, FillTilesDrawMode.Ignore);
            _tileMap.Flush();
            _drawn = true;
        }
    }
}
