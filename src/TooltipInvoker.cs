/*
 * Toggles a tooltip open and closed on clicks on this rect. While the tooltip is open, it closes
 * when the left mouse button is held anywhere outside the rect. Awake calls Preinitialize on the
 * tooltip, so the tooltip must be assigned.
 */
namespace ObroMex
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(RectTransform))]
    public class TooltipInvoker : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private BaseTooltip _tooltip;

        private RectTransform _rectTransform;
        private bool _opened;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _tooltip.Preinitialize();
        }

        private void Update()
        {
            if (_opened)
            {
                CloseIfClickedOutside();
            }
        }

        private void CloseIfClickedOutside()
        {
            // Checked every frame the button is held, but the first toggle clears the open flag,
            // so the tooltip closes only once; the null camera fits a screen-space overlay canvas.
            if (Input.GetMouseButton(0) &&
                !RectTransformUtility.RectangleContainsScreenPoint(_rectTransform, Input.mousePosition, null))
            {
                ToggleTooltipState();
            }
        }

        private void ToggleTooltipState()
        {
            _opened = !_opened;
            if (_opened)
            {
                _tooltip.Show();
            }
            else
            {
                _tooltip.Hide();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ToggleTooltipState();
        }
    }
}
