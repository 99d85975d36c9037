/*
 * Store window options default the inherited UIHiding flag to true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex
{
    public class GameStoreWindowOptions : WindowOptions
    {
        public GameStoreWindowOptions()
        {
            UIHiding = true;
        }
    }
}
