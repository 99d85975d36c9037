/*
 * Draws the playing field's background on the required TileMap, with one tile at each non-null
 * slot's position.
 */
using ObroMex.Match3;
using UnityEngine;

namespace ObroMex.Match3
{
    [RequireComponent(typeof(TileMap))]
    public class FieldBackgroundView : View
    {
        TileMap _tileMap;

        // Awake is called when the script instance is being loaded.
        void Awake()
        {
            // Cached here because Initialize uses it, so Initialize needs Awake to have run first.
            _tileMap = GetComponent<TileMap>();
        }

        public void Initialize(DataMatrix2<Slot> field)
        {
            _tileMap.TileSize = FieldViewUtils.TileSize;
            Vector2Int fieldSize = field.Size;
            // Cells default to false, so positions of null slots get no tile.
            var tilesMap = new bool[fieldSize.x, field.Size.y];

            foreach (var slot in field)
            {
                if (slot == null) continue;
                tilesMap[slot.Position.x, slot.Position.y] = true;
            }

            _tileMap.DrawMap(tilesMap, FillTilesDrawMode.After);
            _tileMap.Flush();
        }
    }
}
