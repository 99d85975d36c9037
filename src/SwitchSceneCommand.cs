/*
 * Moves between scenes behind a transition scene that is loaded additively: it shows the overlay,
 * unloads the old scene, loads the target with extra Zenject bindings, hides the overlay, unloads
 * the transition scene, then fires an appear signal.
 */
using System;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;
using Zenject;

namespace ObroMex
{
    public class SwitchSceneCommand : ICommand<string, Action, Action<DiContainer>>
    {
        private const string TransitionSceneName = "Transition";
        private const float AnimationTime = 0.5f;

        [InjectAttribute] private ZenjectSceneLoader _zenjectSceneLoader;
        [InjectAttribute] private SceneAppearSignal _sceneAppearSignal;
        [InjectAttribute] private TransitionOverlayShowSignal _transitionOverlayShowSignal;
        [InjectAttribute] private TransitionOverlayHideSignal _transitionOverlayHideSignal;
            
        public async void Execute(string sceneName, Action onSwitching, Action<DiContainer> extraBindings)
        {
            // Captured before the transition scene loads, so the old scene is the one unloaded
            // later.
            var last = SceneManager.GetActiveScene().name;
            await SceneManager.LoadSceneAsync(TransitionSceneName, LoadSceneMode.Additive);

            await Task.Delay(100);

            _transitionOverlayShowSignal.Fire();

            await Task.Delay(TimeSpan.FromSeconds(AnimationTime));

            await SceneManager.UnloadSceneAsync(last);
            // Runs after the old scene is gone and before the new one loads.
            onSwitching?.Invoke();
            
            await _zenjectSceneLoader.LoadSceneAsync(sceneName, LoadSceneMode.Additive, extraBindings);

            _transitionOverlayHideSignal.Fire();

            // Lets the hide animation finish before its scene is unloaded.
            await Task.Delay(TimeSpan.FromSeconds(AnimationTime));
            
            await SceneManager.UnloadSceneAsync(TransitionSceneName);

            _sceneAppearSignal.Fire();
        }
    }
}
