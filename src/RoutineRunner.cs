using UnityEngine;

namespace ObroMex
{
    /// <summary>
    /// MonoBehaviour already has both members of IRoutineRunner, so the body is empty.
    /// </summary>
    public class RoutineRunner : MonoBehaviour, IRoutineRunner
    {
    }
}
