/*
 * Settings screen view that re-raises each of its seven buttons as a parameterless C# event and
 * shows the player id and the on/off state of effects and music. Initialize wires the buttons.
 * After that, InitializeByMediator and the two Update methods only change what is displayed.
 * Nothing here decides what a click does; that is left to whoever subscribes to the events.
 */
using System;
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta {
    public class SettingsWindow : Window {
        #region Events

        /// <summary>
        /// Every event starts with an empty handler, so the button lambdas can raise it with no
        /// null check even before anyone subscribes.
        /// </summary>
        public event Action RenamePetButtonClicked = () => {};
        public event Action SupportButtonClicked = () => {};
        public event Action ConnectButtonClicked = () => {};
        public event Action RateButtonClicked = () => {};
        public event Action LocaleButtonClicked = () => {};
        public event Action EffectsStateToggleButtonClicked = () => {};
        public event Action MusicStateToggleButtonClicked = () => {};

        #endregion

        #region Inspector

        [SerializeField] private Button _renamePetButton;
        [SerializeField] private Button _supportButton;
        [SerializeField] private Button _connectButton;
        [SerializeField] private Button _rateButton;
        [SerializeField] private Button _localeButton;
        [SerializeField] private Button _musicButton;
        [SerializeField] private Button _effectsButton;
        /// <summary>
        /// Each audio channel has an enabled and a disabled icon, and each Update call leaves
        /// exactly one of the pair active.
        /// </summary>
        [SerializeField] private Image _musicEnableIcon;
        [SerializeField] private Image _musicDisableIcon;
        [SerializeField] private Image _effectsEnableIcon;
        [SerializeField] private Image _effectsDisableIcon;
        [SerializeField] private Text _idLabel;

        #endregion

        /// <summary>
        /// Call once per instance: listeners are only ever added here, so a second call would make
        /// each click raise its event twice.
        /// </summary>
        public override void Initialize(WindowOptions options) {
            base.Initialize(options);

            _renamePetButton.onClick.AddListener(() => RenamePetButtonClicked());
            _supportButton.onClick.AddListener(() => SupportButtonClicked());
            _connectButton.onClick.AddListener(() => ConnectButtonClicked());
            _rateButton.onClick.AddListener(() => RateButtonClicked());
            _localeButton.onClick.AddListener(() => LocaleButtonClicked());
            _effectsButton.onClick.AddListener(() => EffectsStateToggleButtonClicked());
            _musicButton.onClick.AddListener(() => MusicStateToggleButtonClicked());
        }

        /// <summary>
        /// The flags mean mute, not enabled: true hides the enable icon and shows the disable icon.
        /// </summary>
        public void InitializeByMediator(string playerId, bool effectsMute, bool musicMute) {
            _idLabel.text = $"Your id: {playerId}";
            UpdateEffectsButton(effectsMute);
            UpdateMusicButton(musicMute);
        }

        public void UpdateEffectsButton(bool mute) {
            _effectsEnableIcon.gameObject.SetActive(!mute);
            _effectsDisableIcon.gameObject.SetActive(mute);
        }

        public void UpdateMusicButton(bool mute) {
            _musicEnableIcon.gameObject.SetActive(!mute);
            _musicDisableIcon.gameObject.SetActive(mute);
        }
    }
}
