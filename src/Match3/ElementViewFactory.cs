/*
 * Builds the view for a board element model. It tests the model against each concrete element type
 * in turn, takes a view from the matching pooled factory and initializes that view with the model.
 * Branches are tried in order, so an element that fits several casts gets the first matching
 * branch. Rope and ice decorators first build the view of the element they wrap, recursing, and
 * hand it to the decorator view, so nested wrappers resolve from the inside out.
 */
using System;
using Zenject;

namespace ObroMex.Match3 {
    public class ElementViewFactory : IFactory<IElement, BaseElementView> {
        /// <summary>
        /// All view factories arrive by field injection, so this class has to be created by the
        /// Zenject container. Built with new, every field stays null.
        /// </summary>
        [Inject] private ChipView.Factory _chipViewFactory;

        [Inject] private MarkedChipView.Factory _markedChipViewFactory;

        [Inject] private FloatView.Factory _floatViewFactory;
        
        [Inject] private BombView.Factory _bombViewFactory;
        
        [Inject] private SunView.Factory _sunViewFactory;
        
        [Inject] private TrashView.Factory _trashViewFactory;	

        [Inject] private RockView.Factory _rockViewFactory;	

        [Inject] private ShellView.Factory _shellViewFactory;	

        [Inject] private DirtView.Factory _dirtViewFactory;

        [Inject] private TreasureView.Factory _treasureViewFactory;
        
        [Inject] private RopeDecoratorView.Factory _ropeDecoratorViewFactory;
        
        [Inject] private IceDecoratorView.Factory _iceDecoratorViewFactory;

        [Inject] private BoxDecoratorView.Factory _boxDecoratorViewFactory;

        [Inject] private DirtDecoratorView.Factory _dirtDecoratorViewFactory;

        [Inject] private PlagueView.Factory _plagueViewFactory;
        
        [Inject] private PlagueFactoryView.Factory _plagueFactoryViewFactory;

        [Inject] private ScrewView.Factory _screwViewFactory;
        
        /// <summary>
        /// Each branch takes a view from its factory and passes the typed model to that view's
        /// Initialize. For the views shown here, Initialize sets the look and the sorting layer;
        /// for example, SunView puts itself on the Base layer.
        /// </summary>
        public BaseElementView Create(IElement element) {
            // MarkedChip is tested ahead of Chip. If MarkedChip derives from Chip, checking Chip
            // first would give it a plain chip view.
            var markedChip = element as MarkedChip;
            if (markedChip != null) {
                var markedChipView = _markedChipViewFactory.Create();
                markedChipView.Initialize(markedChip);
                return markedChipView;
            }
            var chip = element as Chip;
            if (chip != null) {
                var chipView = _chipViewFactory.Create();
                chipView.Initialize(chip);
                return chipView;
            }
            // The @ prefix lets the keyword float serve as a local name.
            var @float = element as Float;
            if (@float != null) {
                var floatView = _floatViewFactory.Create();
                floatView.Initialize(@float);
                return floatView;
            }
            var bomb = element as Bomb;
            if (bomb != null) {
                var bombView = _bombViewFactory.Create();
                bombView.Initialize(bomb);
                return bombView;
            }
            var sun = element as Sun;
            if (sun != null) {
                var sunView = _sunViewFactory.Create();
                sunView.Initialize(sun);
                return sunView;
            }
            var trash = element as Trash;
            if (trash != null) {
                var trashView = _trashViewFactory.Create();
                trashView.Initialize(trash);
                return trashView;
            }
            var rock = element as Rock;
            if (rock != null) {
                var rockView = _rockViewFactory.Create();
                rockView.Initialize(rock);
                return rockView;
            }
            var shell = element as Shell;
            if (shell != null) {
                var shellView = _shellViewFactory.Create();
                shellView.Initialize(shell);
                return shellView;
            }
            var dirt = element as Dirt;
            if (dirt != null) {
                var dirtView = _dirtViewFactory.Create();
                dirtView.Initialize(dirt);
                return dirtView;
            }
            var treasure = element as Treasure;
            if (treasure != null) {
                var treasureView = _treasureViewFactory.Create();
                treasureView.Initialize(treasure);
                return treasureView;
            }
            var plague = element as Plague;
            if (plague != null) {
                var plagueView = _plagueViewFactory.Create();
                plagueView.Initialize(plague);
                return plagueView;
            }
            var plagueFactory = element as PlagueFactory;
            if (plagueFactory != null) {
                var plagueFactoryView = _plagueFactoryViewFactory.Create();
                plagueFactoryView.Initialize(plagueFactory);
                return plagueFactoryView;
            }
            var screw = element as Screw;
            if (screw != null) {
                var screwView = _screwViewFactory.Create();
                screwView.Initialize(screw);
                return screwView;
            }
            var ropeDecorator = element as RopeDecorator;
            if (ropeDecorator != null) {
                // The inner element gets its own view first. The recursion ends at a non-decorator
                // element, and a decorator inside a decorator simply recurses again.
                BaseElementView elementView = Create(ropeDecorator.Element);
                var ropeDecoratorView = _ropeDecoratorViewFactory.Create();
                ropeDecoratorView.Initialize(ropeDecorator, elementView);
                return ropeDecoratorView;
            }
            var iceDecorator = element as IceDecorator;
            if (iceDecorator != null) {
                BaseElementView elementView = Create(iceDecorator.Element);
                var iceDecoratorView = _iceDecoratorViewFactory.Create();
                iceDecoratorView.Initialize(iceDecorator, elementView);
                return iceDecoratorView;
            }
            // Unlike rope and ice, box and dirt decorators are initialized with the decorator
            // alone, and no inner view is built here.
            var boxDecorator = element as BoxDecorator;
            if (boxDecorator != null) {
                var boxDecoratorView = _boxDecoratorViewFactory.Create();
                boxDecoratorView.Initialize(boxDecorator);
                return boxDecoratorView;
            }
            var dirtDecorator = element as DirtDecorator;
            if (dirtDecorator != null) {
                var dirtDecoratorView = _dirtDecoratorViewFactory.Create();
                dirtDecoratorView.Initialize(dirtDecorator);
                return dirtDecoratorView;
            }
            // A null element also ends up here, since every as-cast then yields null.
            throw new Exception("Unknown element type");
        }
    }
}
