/*
 * Mediates between the preloader overlay and the signal flow. It updates the loading text on scene
 * start and after level sync. When preloading completes, it reveals the controls and keeps the
 * scene-switch callback until Play is pressed. It also computes the update-required flag from the
 * remote "MinVersion" setting and remembers ToS acceptance in PlayerPrefs.
 */
using System;
using Facebook.Unity;
using ObroMex.Match3;
using UnityEngine;
using Zenject;

namespace ObroMex
{
    public class PreloaderOverlayViewMediator : Mediator<PreloaderOverlayView>
    {
        private const string ToSPlayerPrefsKey = "tos_accepted";

        [Inject]
        private SceneStartSignal _sceneStartSignal;

        [Inject]
        private PreloadingCompleteSignal _preloadingCompleteSignal;

        [Inject]
        private LevelsSyncFinishedSignal _levelsSyncFinishedSignal;

        [Inject]
        private TransitionOverlayHideSignal _transitionOverlayHideSignal;

        private Action _switchSceneCallback;

        public override void OnRegister()
        {
            _preloadingCompleteSignal.Listen(OnPreloadingComplete);
            _levelsSyncFinishedSignal.Listen(OnLevelsSyncFinished);
            // The overlay fade is driven by the same signal that the scene-switch callback fires.
            _transitionOverlayHideSignal.Listen(View.Hide);
            _sceneStartSignal.Listen(OnSceneStart);
            View.PlayButtonClicked += OnPlayButtonClicked;
            View.UpdateButtonClicked += OnUpdateButtonClicked;
            View.Initialize(Application.version, 
                PlayerPrefsX.GetBool(ToSPlayerPrefsKey),
                IsUpdateRequired());
        }

        public override void OnRemove()
        {
            _preloadingCompleteSignal.Unlisten(OnPreloadingComplete);
            _levelsSyncFinishedSignal.Unlisten(OnLevelsSyncFinished);
            _transitionOverlayHideSignal.Unlisten(View.Hide);
            _sceneStartSignal.Unlisten(OnSceneStart);
        }

        /// <summary>
        /// Compares remote MinVersion with the app version, so "1.3" against "1.2.5" yields true.
        /// The default "0.0" never exceeds a valid version. An unparsable string, such as a single
        /// number like "1", throws, is logged, and counts as no update required.
        /// </summary>
        private bool IsUpdateRequired()
        {
            try
            {
                var minVersion = RemoteSettings.GetString("MinVersion", "0.0");
                var version = Application.version;
                return Version.Parse(minVersion) > Version.Parse(version);
            }
            catch (Exception ex)
            {
                Debug.LogFormat("Unable compare versions: {0}", ex.Message);
                return false;
            }
        }

        private void OnPreloadingComplete(Action onSwitchScene)
        {
            View.ShowControls();
            // The callback is kept until Play is pressed. It is set at the same moment the play
            // button starts to appear.
            _switchSceneCallback = onSwitchScene;
            
            if (FB.IsInitialized)
            {
                FB.LogAppEvent("mobile_preloading_completed");
            }
        }
        
        private void OnSceneStart()
        {
            View.UpdateLoadingLabel("Update...");
        }

        private void OnLevelsSyncFinished()
        {
             View.UpdateLoadingLabel("Loading...");
        }

        private void OnPlayButtonClicked()
        {
            // Pressing Play is what records ToS acceptance.
            PlayerPrefsX.SetBool(ToSPlayerPrefsKey, true);
            if (_switchSceneCallback != null)
            {
                _switchSceneCallback();
                // Clearing the callback makes repeated clicks switch scenes only once. A click
                // with no callback stored only saves the ToS flag.
                _switchSceneCallback = null;
            }
        }
        
        private void OnUpdateButtonClicked()
        {
            Application.OpenURL("market://details?id="
                + Application.identifier);
        }
    }
}
