/*
 * Shows the remaining move count in a UI text label and plays a counter sound on each update after
 * the first.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;


namespace ObroMex.Match3 {
    public class MovesPanelView : View {
        private const string UpdateSoundId = "moves_counter";

        [Inject]
        private IAudioPlayer _audioPlayer;

        [SerializeField]
        private Text _movesLabel;

        /// <summary>
        /// Sets the starting value without the sound, so opening a level is silent.
        /// </summary>
        public void Initialize (int moves) {
            UpdateMovesLabel (moves);
        }

        /// <summary>
        /// Called for each change of the count; it refreshes the label and plays the counter sound.
        /// </summary>
        public void UpdateMoves (int moves) {
            UpdateMovesLabel (moves);

            _audioPlayer.Play (UpdateSoundId, false);
        }

        private void UpdateMovesLabel (int moves) {
            _movesLabel.text = moves.ToString ();
        }
    }
}
