/*
 * Builds a floor view for a floor model. Tile is the only type handled: it gets a TileView
 * initialized with it, and anything else throws.
 */
using System;
using Zenject;

namespace ObroMex.Match3 {
    public class FloorViewFactory : IFactory<IFloor, BaseFloorView> {
        [Inject] private TileView.Factory _tileViewFactory;

        public BaseFloorView Create(IFloor floor) {
            var tile = floor as Tile;
            if (tile != null) {
                var tileView = _tileViewFactory.Create();
                tileView.Initialize(tile);
                return tileView;
            }
            throw new Exception("Unknown floor type");
        }
    }
}
