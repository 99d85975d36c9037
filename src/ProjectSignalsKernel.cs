/*
 * Turns Unity lifecycle callbacks on this MonoBehaviour into injected signals. Start fires the
 * start signal, OnApplicationPause fires pause or unpause depending on its flag, and
 * OnApplicationQuit fires quit. The fields are filled by Zenject injection; the null initializers
 * only set their value before injection.
 */
using Zenject;
using UnityEngine;

namespace ObroMex
{
    public class ProjectSignalsKernel : MonoBehaviour
    {
        [Inject]
        private ApplicationStartSignal _applicationStartSignal = null;
        [Inject]
        private ApplicationPauseSignal _applicationPauseSignal = null;
        [Inject]
        private ApplicationUnpauseSignal _applicationUnpauseSignal = null;
        [Inject]
        private ApplicationQuitSignal _applicationQuitSignal = null;

        private void Start()
        {
            _applicationStartSignal.Fire();
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                _applicationPauseSignal.Fire();
            }
            else
            {
                _applicationUnpauseSignal.Fire();
            }
        }

        private void OnApplicationQuit()
        {
            _applicationQuitSignal.Fire();
        }
    }
}
