/*
 * Builds a boolean mask marking which field cells hold water and draws it into the attached tile
 * map once, at the shared tile size.
 */
using UnityEngine;

namespace ObroMex.Match3
{
    [RequireComponent(typeof(TileMap))]
    public class FieldWaterBackgroundView : View
    {
        private TileMap _tileMap;
        private Renderer _renderer;

        private void Awake()
        {
            _tileMap = GetComponent<TileMap>();
            // Only TileMap is guaranteed by RequireComponent; the Renderer is assumed to sit on
            // the same GameObject.
            _renderer = GetComponent<Renderer>();
        }

        public void Initialize(DataMatrix2<Slot> field)
        {
            _tileMap.TileSize = FieldViewUtils.TileSize;
            _renderer.sortingOrder = 1;

            // The mask is indexed by each slot's Position, so every position must lie inside the
            // field's Size.
            var waters = new bool[field.Size.x, field.Size.y];

            foreach (var slot in field)
            {
                // Empty cells are skipped and stay false in the mask.
                if (slot == null)
                    continue;

                if (slot.Water)
                {
                    waters[slot.Position.x, slot.Position.y] = true;
                }
            }

            _tileMap.DrawMap(waters, FillTilesDrawMode.Before);
            _tileMap.Flush();
        }
    }
}
