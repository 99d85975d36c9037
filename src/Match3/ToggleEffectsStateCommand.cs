/*
 * Toggles the audio player's effects mute flag, saves it under a PlayerPrefs key, and broadcasts
 * the new value.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class ToggleEffectsStateCommand : ICommand
    {
        [Inject] private IAudioPlayer _audioPlayer;
        [Inject] private EffectsStateUpdateSignal _effectsStateUpdateSignal;

        public void Execute()
        {
            _audioPlayer.MuteEffects = !_audioPlayer.MuteEffects;
            // Stored as 1 when muted and 0 when not.
            PlayerPrefs.SetInt("effectsMute", _audioPlayer.MuteEffects ? 1 : 0);
            _effectsStateUpdateSignal.Fire(_audioPlayer.MuteEffects);
        }
    }
}
