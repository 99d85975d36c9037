/*
 * Drives a collapsible menu with music, effects and exit buttons. An Animator bool named "Opened"
 * shows or hides the menu. Mute icons reflect the states passed to Initialize and to the update
 * methods. Button clicks are raised as plain events. While the menu is open, a left mouse press
 * outside both the plate and the main button closes it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ObroMex {
    [RequireComponent (typeof (Animator))]
    public class MenuView : View {
        [SerializeField]
        private Button _mainButton;
        [SerializeField]
        private Button _musicButton;
        [SerializeField]
        private Button _effectsButton;
        [SerializeField]
        private Button _exitButton;

        [SerializeField]
        private Image _musicEnableIcon;
        [SerializeField]
        private Image _musicDisableIcon;
        [SerializeField]
        private Image _effectsEnableIcon;
        [SerializeField]
        private Image _effectsDisableIcon;

        [SerializeField]
        private RectTransform _menuPlate;

        private Animator _animator;
        private bool _opened;

        /// <summary>
        /// Each event starts with an empty delegate, so invoking it never needs a null check.
        /// </summary>
        public event System.Action ExitButtonClicked = delegate { };
        public event System.Action EffectsStateToggleButtonClicked = delegate { };
        public event System.Action MusicStateToggleButtonClicked = delegate { };

        private void Awake () {
            _animator = GetComponent<Animator> ();
        }

        public void Initialize (bool effectsMute, bool musicMute) {
            UpdateEffectsButtonState (effectsMute);
            UpdateMusicButtonState (musicMute);

            // Listeners are added on every call, so calling Initialize twice would double each
            // click.
            _mainButton.onClick.AddListener (ToggleMenuState);
            _exitButton.onClick.AddListener (OnExitButtonClicked);
            // Binds the Invoke of the delegate present now; handlers added to the event later are
            // not reached through this button.
            _effectsButton.onClick.AddListener (EffectsStateToggleButtonClicked.Invoke);
            _musicButton.onClick.AddListener (MusicStateToggleButtonClicked.Invoke);
        }

        /// <summary>
        /// Only the main button is toggled here; the open state and animator are left untouched.
        /// </summary>
        public void Show () {
            _mainButton.gameObject.SetActive (true);
        }

        public void Hide () {
            _mainButton.gameObject.SetActive (false);
        }

        public void UpdateEffectsState (bool mute) {
            UpdateEffectsButtonState (mute);
        }

        public void UpdateMusicState (bool mute) {
            UpdateMusicButtonState (mute);
        }

        private void Update () {
            // Outside clicks are checked only while open.
            if (!_opened)
                return;

            CloseIfClickedOutside ();
        }

        private void CloseIfClickedOutside () {
            // GetMouseButton is true on each frame the button is held, not only on the press
            // frame.
            var mouseClicked = Input.GetMouseButton (0);
            // A null camera fits a Screen Space Overlay canvas. The main button counts as inside, so
            // its own click closes the menu.
            var mouseOutside = !RectTransformUtility.RectangleContainsScreenPoint (_menuPlate, Input.mousePosition, null)
                && !RectTransformUtility.RectangleContainsScreenPoint (_mainButton.GetComponent<RectTransform> (), Input.mousePosition, null);

            // Toggling flips the state, so after one close the check stops because the menu is no
            // longer open.
            if (mouseClicked && mouseOutside) {
                ToggleMenuState ();
            }
        }

        private void UpdateEffectsButtonState (bool mute) {
            _effectsEnableIcon.gameObject.SetActive (!mute);
            _effectsDisableIcon.gameObject.SetActive (mute);
        }

        private void UpdateMusicButtonState (bool mute) {
            _musicEnableIcon.gameObject.SetActive (!mute);
            _musicDisableIcon.gameObject.SetActive (mute);
        }

        /// <summary>
        /// Closes the menu first, then raises the event for the mediator.
        /// </summary>
        private void OnExitButtonClicked () {
            ToggleMenuState ();
            ExitButtonClicked ();
        }

        /// <summary>
        /// Requires an Animator parameter named "Opened".
        /// </summary>
        private void ToggleMenuState () {
            _opened = !_opened;
            _animator.SetBool ("Opened", _opened);
        }
    }
}
