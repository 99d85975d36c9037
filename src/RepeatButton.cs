/*
 * Repeats a button's click while it is held. Pointer down starts accumulating time, and each time
 * the held time passes Timeout, onClick fires and the count restarts. Releasing the pointer, or
 * leaving the button while pressed, stops the repeat and resets the count.
 */
namespace ObroMex
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [RequireComponent(typeof(Button))]
    public class RepeatButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField]
        private float _timeout;

        private Button _button;
        private bool _pressed;
        private float _currentTimeout;

        public float Timeout
        {
            get => _timeout;
            set => _timeout = value;
        }
        
        private void Awake()
        {
            _button = GetComponent<Button>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _pressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _pressed = false;
            ResetTimeout();
        }
        
        public void OnPointerExit(PointerEventData eventData)
        {
            if (_pressed)
            {
                _pressed = false;
                ResetTimeout();
            }
        }

        private void ResetTimeout()
        {
            _currentTimeout = 0f;
        }

        private void Update()
        {
            if (_pressed)
            {
                _currentTimeout += Time.deltaTime;
                // Strictly greater, so with a 0.3 timeout onClick fires about every 0.3 seconds of
                // holding, and the first repeat only comes after a full timeout.
                if (_currentTimeout > Timeout)
                {
                    ResetTimeout();
                    _button.onClick.Invoke();
                }
            }
        }
    }
}
