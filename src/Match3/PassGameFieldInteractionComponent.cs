/*
 * A UI raycast filter that, while active, rejects screen points lying over a 2D collider on the
 * "GameField" layer. Touches there then fall through the UI element to the field. While inactive,
 * it accepts every point, so the UI behaves normally.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class PassGameFieldInteractionComponent : MonoBehaviour, ICanvasRaycastFilter
    {
        private const string GameFieldLayerName = "GameField";
        
        private bool _active;
        private Camera _cachedCamera;
        private int _layerMask;

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        private void Awake()
        {
            // The layer mask is resolved once, so each raycast tests only colliders on that layer.
            _layerMask = LayerMask.GetMask(GameFieldLayerName);
        }

        public bool IsRaycastLocationValid(Vector2 screenPosition, Camera raycastEventCamera)
        {
            if (!_active)
                return true;
            
            if (_cachedCamera == null)
            {
                // The main camera is looked up on first use and then reused.
                _cachedCamera = Camera.main;
            }
            
            var worldPoint = _cachedCamera.ScreenToWorldPoint(screenPosition);
            // A zero-direction raycast tests only colliders that contain the point itself.
            var hit = Physics2D.Raycast(worldPoint, Vector2.zero, float.PositiveInfinity, _layerMask);
            
            if (hit.collider != null)
            {
                // Returning false makes the UI ignore this hit, letting the input reach the field.
                return false;
            }

            return true;
        }
    }
}
