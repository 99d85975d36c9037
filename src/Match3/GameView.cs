/*
 * Sets up the game scene's start. It shows a start plate listing the level tasks, begins
 * background music and plays a start jingle. It also plays a sound when an item is bought.
 */
using System;
using NGettext;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class GameView : View
    {
        private const string GameplayMusicSoundId = "gameplay_music{0}";
        private const string GameplayStartJingleSoundId = "gameplay_start_jingle";
        private const string BoughtSoundId = "buy_any_item";

        [Inject]
        private IAudioPlayer _audioPlayer;
        
        [Inject]
        private StartGamePlateView.Factory _startGamePlateViewFactory;

        public void Initialize(ITask[] tasks, Action onComplete)
        {
            var startGamePlateView = _startGamePlateViewFactory.Create();
            startGamePlateView.transform.SetParent(transform, false);
            startGamePlateView.Initialize(tasks);
            // onComplete is handed to the plate and runs when the plate's show finishes.
            startGamePlateView.Show(onComplete);
            
            // Integer Random.Range excludes its upper bound, so this picks track 1 or 2, formatted
            // into the id.
            var soundId = _audioPlayer.PlayMusic(string.Format(GameplayMusicSoundId, UnityEngine.Random.Range(1, 3)), true);
            // The music starts at zero volume and is then faded in through the audio player.
            _audioPlayer.SetVolume(soundId, 0);
            _audioPlayer.Fade(soundId, 1, 5);

            _audioPlayer.Play(GameplayStartJingleSoundId, false);
        }

        public void ItemBought()
        {
            _audioPlayer.Play(BoughtSoundId, false);
        }
    }
}
