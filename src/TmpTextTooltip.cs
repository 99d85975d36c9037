/*
 * Same as the Text-based tooltip but with a TextMeshPro label; both methods overwrite the label's
 * text with the message.
 */
namespace ObroMex
{
    using TMPro;
    using UnityEngine;

    public class TMPTextTooltip : Tooltip
    {
        [SerializeField]
        private TextMeshProUGUI _text;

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
