/*
 * Empty MonoBehaviour base shared by the view components.
 */
namespace ObroMex
{
    using UnityEngine;

    public class View : MonoBehaviour
    {
    }
}
