/*
 * Fits an orthographic camera so that a 13 by 10 tile board and the sidebar's world width both
 * stay in view. The fit runs at Start and again in LateUpdate whenever the camera aspect changes
 * by more than 0.01.
 */
using UnityEngine;
using System;

namespace ObroMex.Match3 {
    [RequireComponent(typeof(Camera))]
    public class GameCameraScaler : MonoBehaviour {
        #pragma warning disable 0649

        [SerializeField]
        private RectTransform _sidebarRectTransform;

        #pragma warning restore 0649

        private static readonly Vector2Int TargetFieldSize = new Vector2Int(13, 10);

        private float _lastAspect;

        private Camera _camera;

        private void Awake() {
            _camera = GetComponent<Camera>();
        }

        private void LateUpdate() {
            if (Math.Abs(_camera.aspect - _lastAspect) > 0.01f) {
                _lastAspect = _camera.aspect;
                ApplyScaleMode();
            }
        }

        private void Start() {
            ApplyScaleMode();
        }

        private void ApplyScaleMode() {
            // The sidebar's world width is the x difference between its rect's max and min
            // corners, each converted through the camera.
            float worldSidebarWidth = _camera.ScreenToWorldPoint(_sidebarRectTransform.TransformPoint(_sidebarRectTransform.rect.max)).x - _camera.ScreenToWorldPoint(_sidebarRectTransform.TransformPoint(_sidebarRectTransform.rect.min)).x;
            Vector2 boardSize = Vector2.Scale(FieldViewUtils.TileSize, TargetFieldSize);
            _camera.transform.position = new Vector3(-worldSidebarWidth / 2, 0, _camera.transform.position.z);
            // Shifting the camera left by half the sidebar width centres the board in the space
            // the sidebar leaves free. The size is the larger of two half-heights: the one needed
            // to fit the board plus sidebar width at this aspect, and half the board height. For
            // example, with 1x1 tiles, a sidebar 3 wide and aspect 2, (13+3)/4 = 4 against 5 gives
            // 5.
            _camera.orthographicSize = Mathf.Max((boardSize.x + worldSidebarWidth) / (2 * _camera.aspect), boardSize.y / 2);
        }
    }
}
