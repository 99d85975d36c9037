/*
 * Options for the exit-level window, which only mark it Fixed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class ExitLevelWindowOptions : WindowOptions
    {
        public ExitLevelWindowOptions()
        {
            Fixed = true;
        }
    }
}
