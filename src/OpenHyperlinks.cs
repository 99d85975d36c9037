/*
 * On a click over the TextMeshPro text, finds the link under the mouse and opens that link's ID as
 * a URL.
 */
namespace ObroMex
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(TextMeshProUGUI))]
    public class OpenHyperlinks : MonoBehaviour, IPointerClickHandler
    {
        private TextMeshProUGUI _textMeshPro;

        private void Awake()
        {
            _textMeshPro = GetComponent<TextMeshProUGUI>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Uses the raw mouse position rather than the event's, and a null camera, which suits
            // a screen-space overlay canvas; -1 means no link was hit.
            var linkIndex = TMP_TextUtilities.FindIntersectingLink(_textMeshPro, Input.mousePosition, null);
            if(linkIndex != -1) 
            { 
                // was a link clicked?
                var linkInfo = _textMeshPro.textInfo.linkInfo[linkIndex];

                // open the link id as a url
                Application.OpenURL(linkInfo.GetLinkID());
            }
        }
    }
}
