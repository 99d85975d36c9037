/*
 * Connects the settings view to game services. View clicks become a window push, a support mail, a
 * store page or toggle signals. The mute icons are kept in step by listening to the effects and
 * music update signals. The toggle buttons don't change the icons directly; an icon changes only
 * when the matching update signal comes back.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Meta {
    public class SettingsWindowMediator : Mediator<SettingsWindow> {
        #region Injects

        [Inject] private Player _player;
        [Inject] private ApplicationSettings _settings;
        [Inject] private IAudioPlayer _audioPlayer;

        [Inject] private ToggleEffectsStateSignal _toggleEffectsStateSignal;
        [Inject] private ToggleMusicStateSignal _toggleMusicStateSignal;
        [Inject] private EffectsStateUpdateSignal _effectsStateUpdateSignal;
        [Inject] private MusicStateUpdateSignal _musicStateUpdateSignal;
        [Inject] private PushWindowSignal _pushWindowSignal;
        [Inject] private MailToSignal _mailToSignal;

        #endregion

        public override void OnRegister() {
            _effectsStateUpdateSignal.Listen(View.UpdateEffectsButton);
            _musicStateUpdateSignal.Listen(View.UpdateMusicButton);

            View.RenamePetButtonClicked += OnRenamePetButtonClicked;
            View.SupportButtonClicked += OnSupportButtonClicked;
            View.ConnectButtonClicked += OnConnectButtonClicked;
            View.RateButtonClicked += OnRateButtonClicked;
            View.LocaleButtonClicked += OnLocaleButtonClicked;
            // The signal's Fire method is subscribed directly, so a click fires the toggle with no
            // mediator code in between.
            View.EffectsStateToggleButtonClicked += _toggleEffectsStateSignal.Fire;
            View.MusicStateToggleButtonClicked += _toggleMusicStateSignal.Fire;

            // Seeds the view from the audio player's current mute flags; later changes arrive
            // through the update listeners added above.
            View.InitializeByMediator(_player.Id, _audioPlayer.MuteEffects, _audioPlayer.MuteMusic);
        }

        public override void OnRemove() {
            // Only the signal listeners are undone here; the view event subscriptions stay
            // attached.
            _effectsStateUpdateSignal.Unlisten(View.UpdateEffectsButton);
            _musicStateUpdateSignal.Unlisten(View.UpdateMusicButton);
        }

        #region Private methods

        private void OnRenamePetButtonClicked() {
            _pushWindowSignal.Fire(typeof(RenamePetWindow), WindowOptions.Empty);
        }

        private void OnSupportButtonClicked() {
            // Subject and body both go through T.GetString, and the player id fills the {0} slot
            // of the body so a support request carries the device id.
            _mailToSignal.Fire(new MailToOptions {
                Email = _settings.SupportEmail,
                Subject = T.GetString("I have a problem with Ranch Adventures game!"),
                Body = T.GetString(
                    "Please describe your problem below:\n\n\n\n=== === === ===\nPlease do not delete the strings below, so we'll be able to help you with your question:\nDevice ID = {0}\n\n",
                    _player.Id)
            });
        }

        private void OnConnectButtonClicked() {
        }

        private void OnRateButtonClicked() {
            // Builds the store page address from the running application's identifier.
            Application.OpenURL("market://details?id=" + Application.identifier);
        }

        private void OnLocaleButtonClicked() {
        }

        #endregion
    }
}
