/*
 * At start, replaces the Text's content with T's result for the stored string. Resetting the
 * component in the editor copies the current text into that field.
 */
namespace ObroMex
{
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        [SerializeField]
        [TextArea(3, 10)]
        private string _localizedText;

        private void Start()
        {
            GetComponent<Text>().text = T.GetString(_localizedText);
        }

        private void Reset()
        {
            _localizedText = GetComponent<Text>().text;
        }
    }
}
