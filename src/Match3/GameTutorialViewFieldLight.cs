/*
 * A UI graphic that draws one flat-coloured quad per lit slot. Each quad is sized to one field
 * tile and placed over its slot as seen by the main camera. Assigning Slots marks the vertices
 * dirty, so the mesh is rebuilt with the new set.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex.Match3
{
    public class GameTutorialViewFieldLight : Graphic
    {
        [Inject]
        private FieldView _fieldView;

        private Vector2Int[] _slots;

        public Vector2Int[] Slots
        {
            get { return _slots; }
            set
            {
                _slots = value;
                SetVerticesDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // With no field view or no slot array, the method returns before clearing or adding
            // geometry.
            if (_fieldView == null || _slots == null)
                return;

            var camera = Camera.main;

            // Gets a tile's size in screen pixels by projecting a tile-sized world offset and the
            // origin, then subtracting. Dividing by lossyScale turns that size into this rect's
            // local units.
            var tileScreenSize = camera.WorldToScreenPoint(FieldViewUtils.TileSize)
                             - camera.WorldToScreenPoint(Vector2.zero);
            var lossyScale = rectTransform.lossyScale;
            var tileSize = new Vector2(tileScreenSize.x / lossyScale.x, tileScreenSize.y / lossyScale.y);

            vh.Clear();

            for (int i = 0; i < _slots.Length; i++)
            {
                var slot = _slots[i];
                var slotWorld = _fieldView.GridToWorldPosition(slot);
                var slotScreen = (Vector2) camera.WorldToScreenPoint(slotWorld);
                Vector2 slotLocal;
                // Passing a null camera is how this utility handles a screen-space overlay canvas.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, slotScreen, null, out slotLocal);
                
                // Each quad is centred on the slot's point, spanning half a tile to each side.
                var lu = slotLocal - tileSize / 2;
                var rd = slotLocal + tileSize / 2;

                var vert = UIVertex.simpleVert;
                
                // Corners are added in the order lu, (lu.x, rd.y), rd, (rd.x, lu.y), which the two
                // triangles below depend on.
                vert.position = new Vector2(lu.x, lu.y);
                vert.color = color;
                vh.AddVert(vert);

                vert.position = new Vector2(lu.x, rd.y);
                vert.color = color;
                vh.AddVert(vert);

                vert.position = new Vector2(rd.x, rd.y);
                vert.color = color;
                vh.AddVert(vert);

                vert.position = new Vector2(rd.x, lu.y);
                vert.color = color;
                vh.AddVert(vert);

                // Each slot adds four vertices, so its first index is i*4. Slot 2, for example,
                // uses 8..11 and forms triangles (8,9,10) and (10,11,8).
                var index = i * 4;

                vh.AddTriangle(index, index + 1, index + 2);
                vh.AddTriangle(index + 2, index + 3, index);
            }
        }
    }
}
