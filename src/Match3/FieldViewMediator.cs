/*
 * Connects the field view to game-side signals. OnRegister subscribes view methods to each
 * animation and state signal, either directly or through small adapters where the signatures
 * differ. It also forwards the view's slot-toggle events outward as signals, and only then
 * initializes the view with the game's field. OnRemove mirrors OnRegister group by group, so every
 * Listen has a matching Unlisten and every event added with += is removed with -=. A new signal
 * must be added to both methods, or the view stays subscribed after removal.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class FieldViewMediator : Mediator<FieldView>
    {
        /// <summary>
        /// Supplies the field that the view is initialized with at the end of OnRegister.
        /// </summary>
        [Inject]
        private Game _game;

        /// <summary>
        /// These two signals are fired outward from view events; every other injected signal is
        /// only listened to.
        /// </summary>
        [Inject]
        private DebugRemoveElementSignal _debugRemoveElementSignal;
        [Inject]
        private ToggleSlotSignal _toggleSlotSignal;
        [Inject]
        private ElementReplaceSignal _elementReplaceSignal;
        [Inject]
        private ElementFallingSignal _elementFallingSignal;
        [Inject]
        private ElementEmitSignal _elementEmitSignal;
        [Inject]
        private HintShowingSignal _hintShowingSignal;
        [Inject]
        private HintResetSignal _hintResetSignal;
        [Inject]
        private FigureRemovingSignal _figureRemovingSignal;
        [Inject]
        private MatchRemovingSignal _matchRemovingSignal;
        [Inject]
        private ElementSelectionSignal _elementSelectionSignal;
        [Inject]
        private SelectionResetSignal _selectionResetSignal;
        [Inject]
        private ElementTouchedSignal _elementTouchedSignal;
        [Inject]
        private AccrueBonusEmitSignal _accrueBonusEmitSignal;
        [Inject]
        private FieldShufflingSignal _fieldShufflingSignal;
        [Inject]
        private GameFinishingSignal _gameFinishingSignal;
        [Inject]
        private ElementRemovingSignal _elementRemovingSignal;
        [Inject]
        private ElementSpawnSignal _elementSpawnSignal;
        [Inject]
        private FloorRemovingSignal _floorRemovingSignal;
        [Inject]
        private FloorSpawnSignal _floorSpawnSignal;
        [Inject]
        private ElementsSwappingSignal _elementsSwappingSignal;
        [Inject]
        private BombElementRemovingSignal _bombElementRemovingSignal;
        [Inject]
        private BombRemovingAnimationSignal _bombRemovingAnimationSignal;
        [Inject]
        private SunElementRemovingSignal _sunElementRemovingSignal;
        [Inject]
        private ComboSunElementsRemovingSignal _comboSunElementsRemovingSignal;
        [Inject]
        private BoosterApplySignal _boosterApplySignal;
        [Inject]
        private BoosterActivationSignal _boosterActivationSignal;
        [Inject]
        private BoosterDeactivationSignal _boosterDeactivationSignal;
        [Inject]
        private FloatRaiseUpSignal _floatRaiseUpSignal;
        [Inject]
        private ScrewMovesUpdateSignal _screwMovesUpdateSignal;
        [Inject]
        private ScrewActivateSignal _screwActivateSignal;

        public override void OnRegister()
        {
            _elementReplaceSignal.Listen(View.ReplaceElement);

            _hintShowingSignal.Listen(View.ShowHint);
            _hintResetSignal.Listen(View.CancelHint);

            _elementFallingSignal.Listen(View.FallElement);
            _elementEmitSignal.Listen(View.EmitElement);
            _figureRemovingSignal.Listen(View.RemoveFigure);
            _matchRemovingSignal.Listen(View.RemoveMatch);

            _elementSelectionSignal.Listen(View.SelectElement);
            _selectionResetSignal.Listen(View.ResetSelection);

            _elementTouchedSignal.Listen(View.TouchElement);

            _accrueBonusEmitSignal.Listen(View.EmitAccrueBonus);

            _fieldShufflingSignal.Listen(View.ShuffleField);

            _gameFinishingSignal.Listen(View.ShowGameFinishingAnimation);

            _elementRemovingSignal.Listen(View.RemoveElement);
            // Spawn goes through an adapter because the view reports completion with the spawned
            // view, while the signal expects a parameterless callback.
            _elementSpawnSignal.Listen(OnElementSpawn);

            _floorRemovingSignal.Listen(View.RemoveFloor);
            _floorSpawnSignal.Listen(OnFloorSpawn);

            _elementsSwappingSignal.Listen(View.SwapElements);

            _bombElementRemovingSignal.Listen(View.RemoveBombElement);
            _bombRemovingAnimationSignal.Listen(View.ShowBombRemovingAnimation);

            _sunElementRemovingSignal.Listen(View.RemoveSunElement);
            _comboSunElementsRemovingSignal.Listen(View.ComboRemoveSunElements);

            _boosterApplySignal.Listen(View.ApplyBooster);
            // Activation and deactivation go through adapters that drop the booster type, so every
            // booster kind triggers the same highlight.
            _boosterActivationSignal.Listen(OnBoosterActivation);
            _boosterDeactivationSignal.Listen(OnBoosterDeactivation);

            _floatRaiseUpSignal.Listen(View.RaiseUpFloat);

            _screwActivateSignal.Listen(View.ActivateScrew);
            _screwMovesUpdateSignal.Listen(View.UpdateScrewMoves);

            // Subscribing the signal's Fire method directly lets the -= in OnRemove work, because
            // a delegate built from the same method on the same signal instance compares equal.
            View.SlotToggle += _toggleSlotSignal.Fire;
            View.DebugSlotToggle += OnDebugSlotToggle;

            // The view is initialized only after every subscription and event handler is in place.
            View.Initialize(_game.Field);
        }

        public override void OnRemove()
        {
            _elementReplaceSignal.Unlisten(View.ReplaceElement);

            _hintShowingSignal.Unlisten(View.ShowHint);
            _hintResetSignal.Unlisten(View.CancelHint);

            _elementFallingSignal.Unlisten(View.FallElement);
            _elementEmitSignal.Unlisten(View.EmitElement);
            _figureRemovingSignal.Unlisten(View.RemoveFigure);
            _matchRemovingSignal.Unlisten(View.RemoveMatch);

            _elementSelectionSignal.Unlisten(View.SelectElement);
            _selectionResetSignal.Unlisten(View.ResetSelection);

            _elementTouchedSignal.Unlisten(View.TouchElement);

            _accrueBonusEmitSignal.Unlisten(View.EmitAccrueBonus);

            _fieldShufflingSignal.Unlisten(View.ShuffleField);

            _gameFinishingSignal.Unlisten(View.ShowGameFinishingAnimation);

            _elementRemovingSignal.Unlisten(View.RemoveElement);
            _elementSpawnSignal.Unlisten(OnElementSpawn);

            _floorRemovingSignal.Unlisten(View.RemoveFloor);
            _floorSpawnSignal.Unlisten(OnFloorSpawn);

            _elementsSwappingSignal.Unlisten(View.SwapElements);

            _bombElementRemovingSignal.Unlisten(View.RemoveBombElement);
            _bombRemovingAnimationSignal.Unlisten(View.ShowBombRemovingAnimation);

            _sunElementRemovingSignal.Unlisten(View.RemoveSunElement);
            _comboSunElementsRemovingSignal.Unlisten(View.ComboRemoveSunElements);

            _boosterApplySignal.Unlisten(View.ApplyBooster);
            _boosterActivationSignal.Unlisten(OnBoosterActivation);
            _boosterDeactivationSignal.Unlisten(OnBoosterDeactivation);

            _floatRaiseUpSignal.Unlisten(View.RaiseUpFloat);

            _screwActivateSignal.Unlisten(View.ActivateScrew);
            _screwMovesUpdateSignal.Unlisten(View.UpdateScrewMoves);

            View.SlotToggle -= _toggleSlotSignal.Fire;
            View.DebugSlotToggle -= OnDebugSlotToggle;
        }

        /// <summary>
        /// Discards the view passed back by SpawnElement and calls onComplete with no arguments.
        /// onComplete must not be null, because it is invoked unconditionally once the spawn
        /// finishes.
        /// </summary>
        private void OnElementSpawn(IElement element, Action onComplete)
        {
            View.SpawnElement(element, view => { onComplete(); });
        }

        /// <summary>
        /// Exists so the floor signal can be unlistened with the same method it was listened with.
        /// </summary>
        private void OnFloorSpawn(IFloor floor)
        {
            View.SpawnFloor(floor);
        }

        private void OnBoosterActivation(BoosterType type)
        {
            View.Highlight();
        }

        private void OnBoosterDeactivation(BoosterType type)
        {
            View.CancelHighlight();
        }

        /// <summary>
        /// Debug toggles do not go through the normal toggle signal; the grid position is sent as a
        /// debug element removal.
        /// </summary>
        private void OnDebugSlotToggle(Vector2Int position)
        {
            _debugRemoveElementSignal.Fire(position);
        }
    }
}
