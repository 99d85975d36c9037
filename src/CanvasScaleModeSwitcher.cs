/*
 * Makes the CanvasScaler match height on screens wider than the boundary aspect and match width
 * otherwise. It applies this at start and again whenever the camera's aspect changes by more than
 * 0.01.
 */
namespace ObroMex
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(CanvasScaler))]
    public class CanvasScaleModeSwitcher : MonoBehaviour
    {
        public const float BoundaryAspect = 1.77f;

        [SerializeField]
        private Camera _mainCamera;

        private float _lastAspect;
        private CanvasScaler _canvasScaler;
        
        private void Awake()
        {
            _canvasScaler = GetComponent<CanvasScaler>();
        }

        private void LateUpdate()
        {
            if (Math.Abs(_mainCamera.aspect - _lastAspect) > 0.01f)
            {
                _lastAspect = _mainCamera.aspect;
                ApplyScaleMode();
            }
        }

        private void Start()
        {
            ApplyScaleMode();
        }

        private void ApplyScaleMode()
        {
            // For example, a 2.0 aspect is wider than 1.77 and gives 1 (match height), while a
            // 1.33 aspect gives 0 (match width).
            _canvasScaler.matchWidthOrHeight = _mainCamera.aspect > BoundaryAspect ? 1 : 0;
        }
    }
}
