/*
 * Restores the music and effects mute flags from PlayerPrefs into the audio player; any stored
 * value above zero means muted, and a missing key leaves that channel unmuted.
 */
using UnityEngine;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Загрузка состояния аудиоплеера. 
    /// </summary>
    public class LoadAudioStateCommand : ICommand
    {
        [Inject]
        private IAudioPlayer _audioPlayer;

        public void Execute()
        {
            _audioPlayer.MuteMusic = PlayerPrefs.GetInt("musicMute", 0) > 0;
            _audioPlayer.MuteEffects = PlayerPrefs.GetInt("effectsMute", 0) > 0;
        }
    }
}
