// Stand-in for TextMesh Pro (TextMeshProUGUI, TMP_TextInfo, TMP_LinkInfo, TMP_TextUtilities): holds text, lays out nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        private string m_text = string.Empty;

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();
    }

    /// <summary>Filled by text layout, which does not happen here: no links.</summary>
    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public struct TMP_LinkInfo
    {
        public string GetLinkID()
        {
            return string.Empty;
        }
    }

    public static class TMP_TextUtilities
    {
        /// <summary>No text is laid out here, so no point is over a link: always -1.</summary>
        public static int FindIntersectingLink(TextMeshProUGUI text, Vector3 position, Camera camera)
        {
            return -1;
        }
    }
}
