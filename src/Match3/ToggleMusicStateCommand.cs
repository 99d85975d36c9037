/*
 * Toggles the audio player's music mute flag, saves it in PlayerPrefs, and broadcasts the new
 * value.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class ToggleMusicStateCommand : ICommand
    {
        [Inject] private IAudioPlayer _audioPlayer;
        [Inject] private MusicStateUpdateSignal _musicStateUpdateSignal;

        public void Execute()
        {
            _audioPlayer.MuteMusic = !_audioPlayer.MuteMusic;
            // 1 means muted, 0 unmuted.
            PlayerPrefs.SetInt("musicMute", _audioPlayer.MuteMusic ? 1 : 0);
            _musicStateUpdateSignal.Fire(_audioPlayer.MuteMusic);
        }
    }
}
