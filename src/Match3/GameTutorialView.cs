/*
 * Extends the base tutorial view with field-specific hints. It places a screen-space pointer
 * beside one grid slot and passes the lit slots to the field-light overlay. It also exposes a
 * switch that lets touches fall through the tutorial UI onto the game field.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class GameTutorialView : TutorialView
    {
        [Inject]
        private FieldView _fieldView;

        [SerializeField]
        private Transform _slotPointer;

        [SerializeField]
        private GameTutorialViewFieldLight _fieldLight;

        [SerializeField]
        private PassGameFieldInteractionComponent _passGameFieldInteractionComponent;

        /// <summary>
        /// Forwards to the raycast filter, which while active rejects UI hits over game-field
        /// colliders.
        /// </summary>
        public bool PassGameFieldInteraction
        {
            get { return _passGameFieldInteractionComponent.Active; }
            set { _passGameFieldInteractionComponent.Active = value; }
        }

        public virtual void ShowTutorial(GameTutorialOptions options)
        {
            base.ShowTutorial(options);

            _slotPointer.gameObject.SetActive(options.SlotPointer != null);
            // A null list of lit slots becomes an empty array, so the light is always given an
            // array.
            _fieldLight.Slots = options.LightedSlots == null
                ? new Vector2Int[0]
                : options.LightedSlots;

            if (options.SlotPointer != null)
            {
                var worldPosition = _fieldView.GridToWorldPosition(options.SlotPointer.Value);
                // Shifts the slot's world point half a tile width to the left before converting it
                // to screen coordinates for the UI pointer.
                worldPosition -= new Vector2(FieldViewUtils.TileSize.x / 2, 0);
                _slotPointer.transform.position = Camera.main.WorldToScreenPoint(worldPosition);
            }
        }
    
    }
}
