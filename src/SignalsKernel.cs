using Zenject;
using UnityEngine;

namespace ObroMex
{
    /// <summary>
    /// The per-scene twin of ProjectSignalsKernel: sits beside the scene's SceneContext and turns
    /// its Start and Update into the scene's own start and tick signals.
    /// </summary>
    public class SignalsKernel : MonoBehaviour
    {
        [Inject]
        private SceneStartSignal _sceneStartSignal = null;
        [Inject]
        private GameTickSignal _gameTickSignal = null;

        /// <summary>
        /// Runs once, at the first frame the kernel is enabled; a disabled kernel (see
        /// PreloadingBootstrap) starts only after its context has run and injected it.
        /// </summary>
        private void Start()
        {
            _sceneStartSignal.Fire();
        }

        private void Update()
        {
            _gameTickSignal.Fire();
        }
    }
}
