/*
 * Preloads the next scene in the background, then switches to it when the player chooses to.
 * Execute loads the common sounds and picks a target: a player on level 1 goes straight to the
 * Game scene with level 1 data, and any other player goes to the Lobby. The chosen scene is loaded
 * additively beside the current one. A PreloadingCompleteSignal then hands out a callback that,
 * when invoked, hides the overlay, waits for the fade, unloads the old scene and fires
 * SceneAppearSignal.
 */
using System;
using System.Threading.Tasks;
using ObroMex.Match3;
using UnityEngine;
using Zenject;

namespace ObroMex
{
    public class PreloadMainSceneCommand : ICommand
    {
        private const string GameSceneName = "Game";
        private const string LobbySceneName = "Lobby";
        /// <summary>
        /// Seconds to wait between firing the overlay hide and unloading the old scene. It equals
        /// the 0.5 s fade in PreloaderOverlayView.Hide.
        /// </summary>
        private const float AnimationTime = 0.5f;

        [Inject]
        private Player _player;

        [Inject]
        private IAudioPlayer _audioPlayer;

        [Inject]
        private ILevelDataManager _levelDataManager;

        [Inject]
        private ZenjectSceneLoader _zenjectSceneLoader;

        [Inject]
        private SceneAppearSignal _sceneAppearSignal;

        [Inject]
        private TransitionOverlayHideSignal _transitionOverlayHideSignal;

        [Inject]
        private PreloadingCompleteSignal _preloadingCompleteSignal;

        /// <summary>
        /// Runs when LevelsSyncFinishedSignal fires, per PreloadingInstaller's binding.
        /// </summary>
        public async void Execute()
        {
            _audioPlayer.LoadSounds("Sounds/Common");

            if (_player.Level == 1)
            {
                await PreloadGameScene();
            }
            else
            {
                await PreloadLobbyScene();
            }
        }

        private async Task PreloadGameScene()
        {
            _audioPlayer.LoadSounds("Sounds/Game");
            // The level data is awaited before the scene load starts, so the Game scene's
            // container receives it ready-made through StartGameOptions.
            var levelData = await _levelDataManager.LoadLevelDataCachedAsync(1, _player.Cohort, _player.Chain);
            await PreloadScene(GameSceneName, container =>
            {
                container.BindInstance(new StartGameOptions { LevelData = levelData });
            });
        }

        private async Task PreloadLobbyScene()
        {
            _audioPlayer.LoadSounds("Sounds/Lobby");
            await PreloadScene(LobbySceneName);
        }

        /// <summary>
        /// The optional extraBindings are passed to Zenject's scene loader for the new scene's
        /// container. Lobby passes none.
        /// </summary>
        private async Task PreloadScene(string sceneName, Action<DiContainer> extraBindings = null)
        {
            // The active scene's name is captured before the additive load so the later switch
            // callback knows which scene to unload.
            var prevSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            Application.backgroundLoadingPriority = ThreadPriority.High;
            await _zenjectSceneLoader.LoadSceneAsync(sceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive,
                extraBindings);
            // No scene switch happens here. The callback is stored by the listener and only runs
            // on player action.
            _preloadingCompleteSignal.Fire(() => OnSwitchScene(prevSceneName));
        }

        private async void OnSwitchScene(string prevSceneName)
        {
            _transitionOverlayHideSignal.Fire();
            await Task.Delay(TimeSpan.FromSeconds(AnimationTime));
            // The old scene is unloaded only after the overlay fade has had its time, and
            // SceneAppearSignal fires only once unloading finishes.
            await UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(prevSceneName);
            _sceneAppearSignal.Fire();
        }
    }
}
