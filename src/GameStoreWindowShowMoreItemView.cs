/*
 * A tile with one button whose clicks are re-raised as ButtonClicked; the store window hooks that
 * event to swap to the full layout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex
{
    public class GameStoreWindowShowMoreItemView : GameStoreWindowBaseItemView
    {
        [SerializeField]
        private Button _button;

        public event Action ButtonClicked = delegate {};
        
        public void Initialize ()
        {
            _button.onClick.AddListener(() => ButtonClicked());
        }
    }
}
