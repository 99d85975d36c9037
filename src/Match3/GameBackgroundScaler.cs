/*
 * Runs once at start and stretches the background image to the canvas size when the main camera is
 * wider than the CanvasScaler's reference aspect. Otherwise the image keeps its current size. For
 * example, a 1920x1080 reference gives 1.78, so a camera with aspect 2.0 triggers the resize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class GameBackgroundScaler : MonoBehaviour
    {
        #pragma warning disable 0649

        [SerializeField]
        private RectTransform _backgroundImage;

        #pragma warning restore 0649

        private RectTransform _canvasRect;

        private CanvasScaler _canvasScaler;

        private void Awake()
        {
            _canvasRect = GetComponent<RectTransform>();
            _canvasScaler = GetComponent<CanvasScaler>();
        }

        private void Start()
        {
            Vector2 referenceResolution = _canvasScaler.referenceResolution;
            float referenceAspect = referenceResolution.x / referenceResolution.y;
            if (Camera.main.aspect > referenceAspect)
            {
                _backgroundImage.sizeDelta = _canvasRect.sizeDelta;
            }
        }
    }
}
