/*
 * Small view with a play button and an info button, each re-raised as a parameterless event from
 * Initialize; the events start with empty handlers, so raising them needs no null check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta {
    public class SoftCurrencyWindow : Window {
        #region Events

        public event Action PlayButtonClicked = () => { };
        public event Action InfoButtonClicked = () => { };

        #endregion
        
        #region Inspector

        [SerializeField] private Button _playButton;
        [SerializeField] private Button _infoButton;

        #endregion
        
        #region Life cycle methods

        public override void Initialize(WindowOptions options) {
            base.Initialize(options);

            _playButton.onClick.AddListener(() => PlayButtonClicked());
            _infoButton.onClick.AddListener(() => InfoButtonClicked());
        }

        #endregion
    }
}
