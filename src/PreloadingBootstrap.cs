/*
 * Delays startup of the scene's Zenject context by three end-of-frame waits. The SignalsKernel
 * stays disabled until the context has run and installed its bindings.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace ObroMex
{
    [RequireComponent(typeof(SignalsKernel))]
    [RequireComponent(typeof(SceneContext))]
    public class PreloadingBootstrap : MonoBehaviour
    {
        private SignalsKernel _kernel;
        private SceneContext _context;

        private void Awake()
        {
            _kernel = GetComponent<SignalsKernel>();
            _context = GetComponent<SceneContext>();
            _kernel.enabled = false;
        }

        private IEnumerator Start()
        {
            for (var i = 0; i < 3; i++)
            {
                yield return new WaitForEndOfFrame();
            }
            _context.Run();
            _kernel.enabled = true;
        }
    }
}
