/*
 * Starts the lobby or game and drives settings signals, checking the audio player's mute flags,
 * their PlayerPrefs copies, and the mailto URL opened for support.
 */
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace ObroMex.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void AudioTogglesAreSavedAndRestoredAtSceneStart()
        {
            var lobby = LobbyHelpers.Lobby(() => PlayerPrefs.SetInt("musicMute", 1));
            var audio = TestGame.Project.Resolve<IAudioPlayer>();
            // The lobby's start restored the saved state.
            Assert.Equal(new[] { true, false }, new[] { audio.MuteMusic, audio.MuteEffects });

            // The settings window's buttons fire the toggle signals.
            bool? effectsShown = null;
            // Subscribed before firing so the broadcast of the new effects state is caught; true
            // means muted.
            lobby.Resolve<EffectsStateUpdateSignal>().Listen(muted => effectsShown = muted);
            lobby.Resolve<ToggleEffectsStateSignal>().Fire();
            lobby.Resolve<ToggleMusicStateSignal>().Fire();
            Assert.True(effectsShown);
            Assert.Equal(new[] { false, true }, new[] { audio.MuteMusic, audio.MuteEffects });
            // Both toggles persist at once: musicMute goes from 1 to 0 and effectsMute is written
            // as 1.
            Assert.Equal(new[] { 0, 1 }, new[] { PlayerPrefs.GetInt("musicMute"), PlayerPrefs.GetInt("effectsMute") });
        }

        [Fact]
        public void SupportMailOpensMailtoUrl()
        {
            TestGame.Boot();

            // As the settings window's Support button does, its body cut to the device-id line.
            TestGame.Project.Resolve<MailToSignal>().Fire(new MailToOptions
            {
                Email = TestGame.Project.Resolve<ApplicationSettings>().SupportEmail,
                Subject = T.GetString("Stuck on a level"),
                Body = T.GetString("Device ID = {0}\n", SystemInfo.deviceUniqueIdentifier)
            });
            // Spaces become %20, the equals sign %3D and the newline %0A; the device id goes
            // through the same escaping because its characters vary by device, and Assert.Single
            // also proves only one URL was opened.
            Assert.Equal("mailto:support@obromex.example?subject=Stuck%20on%20a%20level"
                + "&body=Device%20ID%20%3D%20" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) + "%0A", Assert.Single(Engine.OpenedUrls));
        }
    }
}
