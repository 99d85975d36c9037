/*
 * Shows a level-failed window with the level number, a repeat button and a reject button. It plays
 * the game-over jingle as its show sound. Button presses are only raised as events for a mediator
 * to act on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace ObroMex.Match3
{
    /// <summary>
    /// Options for the repeat window, marked Fixed by default.
    /// </summary>
    public class RepeatLevelWindowOptions : WindowOptions
    {
        public RepeatLevelWindowOptions()
        {
            Fixed = true;
        }
        
        public int Level { get; set; }
    }
    
    public class RepeatLevelWindow : Window
    {
        private const string ShowSoundId = "game_over_jingle";
        
        [SerializeField]
        private Button _repeatButton;

        [SerializeField]
        private Button _rejectButton;

        [SerializeField]
        private Text _captionLabel;

        public event Action RepeatButtonClicked = () => { };

        public event Action RejectButtonClicked = () => { };

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);
            var repeatLevelWindowOptions = (RepeatLevelWindowOptions) Options;
            _captionLabel.text = T.GetString("Level {0}", repeatLevelWindowOptions.Level);
            _repeatButton.onClick.AddListener(() => RepeatButtonClicked());
            _rejectButton.onClick.AddListener(() => RejectButtonClicked());
        }

        /// <summary>
        /// Replaces the window's default show sound with the game-over jingle.
        /// </summary>
        public override string ShowSound => ShowSoundId;
    }
}
