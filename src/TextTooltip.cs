/*
 * A tooltip whose message sits in a UI Text; Initialize and UpdateMessage both replace that text.
 */
namespace ObroMex
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TextTooltip : Tooltip
    {
        [SerializeField]
        private Text _text;

        public void Initialize(string message)
        {
            _text.text = message;
        }

        public void UpdateMessage(string message)
        {
            _text.text = message;
        }
    }
}
