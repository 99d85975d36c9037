using System.Collections;
using UnityEngine;

namespace ObroMex
{
    /// <summary>
    /// Runs coroutines for classes that are not MonoBehaviours (commands). The runner lives at
    /// project level and survives scene switches, so callers stop its coroutines when they leave
    /// a scene.
    /// </summary>
    public interface IRoutineRunner
    {
        Coroutine StartCoroutine(IEnumerator routine);

        void StopAllCoroutines();
    }
}
