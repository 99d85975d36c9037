namespace ObroMex
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using Zenject;

    /// Any extra functionality and api should not be described here.
    /// Use only for adding sound when clicking on button.
    public class SoundingButton : MonoBehaviour, IPointerClickHandler
    {
        private const string ClickSoundId = "click_on_button";

        [InjectOptional]
        private IAudioPlayer _audioPlayer;

        /// <summary>
        /// The audio player is injected optionally, so the button works without sound when none is
        /// bound.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (_audioPlayer != null)
            {
                _audioPlayer.Play(ClickSoundId, false);
            }
        }
    }
}
