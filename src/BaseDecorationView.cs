/*
 * Drives one decoration's on-screen object: where it is placed when created, fly-in and fly-out
 * animations tied to a tagged store button, pointer drag with a dead zone, and correction on
 * release back into the access area and off blocked UI regions. OnInitialized must run before any
 * other call, because nearly every method uses the world view it stores. Each position change
 * refreshes the sorting order and a height-based scale. Finished moves are reported through
 * DecorationMoved, and taps through DecorationSelected. Subclasses can replace how alpha is faded
 * and set.
 */
using ObroMex;
using ObroMex.Meta;
using DG.Tweening;
using UnityEngine;
using System;
using Zenject;

[RequireComponent(typeof(Renderer))]
public abstract class BaseDecorationView : View {

    private Renderer _renderer;

    /// <summary>
    /// World-unit distance the pointer must move from the press position before a drag begins; it
    /// is set in OnInitialized.
    /// </summary>
    private float _dragDeadZone;
    private Vector2 _dragOffset;
    private Vector2 _positionOffset;

    private WorldView _world;
    private float _worldScale;
    private float _decorationScale = 1;
    private bool _reflection;
    /// <summary>
    /// Stays false until a drag passes the dead zone; OnDecorUp uses it to tell a tap from a drag.
    /// </summary>
    private bool _isDragging;
    /// <summary>
    /// Updated on every drag step; false means the last dragged position lies outside the access
    /// area.
    /// </summary>
    private bool _includeInArea = true;

    [Inject] private AreaUIColliders blockingColliders;
    [Inject] private DecorationUnselectedSignal _decorationUnselectedSignal;

    private Sequence _fadeTween;
    private Sequence _spawnTween;

    /// <summary>
    /// The events start with empty delegates, so they can be raised without a null check.
    /// </summary>
    public event Action<Vector2> DecorationMoved = delegate {};
    public event Action DecorationSelected = delegate {};

    private Vector2 _startPositionOnDecorDown;
    private Vector2 _startDecorScale;

    /// <summary>
    /// Rest position and scale that StopFade snaps back to; both are updated when a move or a scale
    /// change finishes.
    /// </summary>
    private Vector3 _targetPosition;
    private Vector2 _targetScale;

    protected virtual void Awake() {
        _renderer = GetComponent<Renderer>();
    }

    /// <summary>
    /// Places the view at a legal start point. A position outside the access area is shifted by the
    /// distance to that area and then adjusted by the world view. If its screen point falls on a
    /// blocking UI collider, it is pushed to the nearest bound point.
    /// </summary>
    public void OnInitialized(WorldView world) {
        _world = world;

        Vector3 distance = Vector3.zero;
        Vector3 positionInArea = Vector3.zero;
        Vector3 objectPosition = transform.position;
        _dragDeadZone = 0.22f;

        if (_world.CheckInArea(WorldArea.Access, transform.position) == false) {
            distance = (Vector3)_world.GetDistanceToArea(WorldArea.Access, transform.position);
            objectPosition = objectPosition + distance;
        }

        objectPosition = _world.ChangePosInScreen(objectPosition);

        if (blockingColliders.CheckAreaOnInclude(Camera.main.WorldToScreenPoint(objectPosition))) {
            objectPosition = blockingColliders.GetNearPointFromBound(objectPosition);
        }

        transform.position = objectPosition;

        // A listener is added per initialized view, so every view hides the deny icon on any
        // unselect; OnDestroy removes it.
        _decorationUnselectedSignal.Listen(OnDecorationUnselected);

        UpdateSortingOrder();
        ApplyWorldScale();
    }

    private void OnDecorationUnselected(Decoration decoration) {
        _world.HideDenyIcon();
    }

    private void OnDestroy() {
        _decorationUnselectedSignal.Unlisten(OnDecorationUnselected);
    }

    /// <summary>
    /// Flies the decoration in from the store button. Without a tagged button it only records the
    /// rest position and starts the fade pulse.
    /// </summary>
    public void Spawn() {
        _startPositionOnDecorDown = transform.position;

        GameObject storeButton = GameObject.FindWithTag("DecorationStoreButton");
        if (storeButton == null) {
            _targetPosition = transform.position;
            StartFade();
            return;
        }

        // The button's transform position is treated as a screen point and converted to world
        // space.
        Vector3 storeButtonPos = Camera.main.ScreenToWorldPoint(storeButton.transform.position);
        _targetPosition = transform.position;
        transform.position = storeButtonPos;
        // Draws the flying object above the others; the completion step restores the height-based
        // order.
        _renderer.sortingOrder = 1000;

        _targetScale = transform.localScale;
        transform.localScale = _targetScale * 0.1f;

        // The control point lies 30% of the horizontal way from the button toward the target and
        // 1.5 units above the button. For example, button x 0 and target x 10 give x 3.
        Vector3[] path = new Vector3[] {
            storeButtonPos + new Vector3((_targetPosition.x - storeButtonPos.x) * 0.3f, 1.5f),
            _targetPosition
        };

        // Scale and path both start after 0.15 s and last 0.5 s.
        _spawnTween = DOTween.Sequence()
            .Insert(0.15f, transform.DOScale((Vector3)_targetScale, 0.5f).SetEase(Ease.OutExpo))
            .Insert(0.15f, transform.DOPath(path, 0.5f, PathType.CatmullRom))
            .SetEase(Ease.InQuad)
            .OnComplete(() => {
                StartFade();
                UpdateSortingOrder();
                ApplyWorldScale();
            });
    }

    public void Hide(Action onComplete) {
        GameObject storeButton = GameObject.FindWithTag("DecorationStoreButton");
        if (storeButton == null) {
            // With no tagged button the callback runs at once, with no animation.
            onComplete();
            return;
        }

        Vector3 storeButtonPos = Camera.main.ScreenToWorldPoint(storeButton.transform.position);
        _renderer.sortingOrder = 1000;

        // Mirrors the Spawn path: a waypoint 70% of the way toward the button and 1.5 units above
        // it, while the object shrinks to 10% over 0.3 s.
        Vector3[] path = new Vector3[] {
            new Vector3(transform.position.x + (storeButtonPos.x - transform.position.x) * 0.7f, storeButtonPos.y + 1.5f),
            storeButtonPos
        };

        DOTween.Sequence()
            .Insert(0, transform.DOScale(transform.localScale * 0.1f, 0.3f).SetEase(Ease.InSine))
            .Insert(0, transform.DOPath(path, 0.3f, PathType.CatmullRom))
            .SetEase(Ease.InQuad)
            .OnComplete(() => {
                onComplete();
            });
    }

    private void StartFade() {
        // Loops forever, fading alpha to 0.6 and back over 0.6 s each way, until StopFade kills
        // it.
        _fadeTween = DOTween.Sequence().Insert(0, StartTweenFade(0.6f, 0.6f))
            .SetLoops(-1, LoopType.Yoyo);
    }

    public void StopFade() {
        _spawnTween?.Kill();
        _fadeTween?.Kill();
        // Snapping to the stored rest values cancels any half-finished fly-in.
        transform.position = _targetPosition;
        transform.localScale = (Vector3)_targetScale;
        SetAlpha(1.0f);
    }

    public void OnDecorDown() {
        _world.HideDenyIcon();

        _startPositionOnDecorDown = transform.position;
        _startDecorScale = transform.localScale;
        // Keeps the world-space gap between object and pointer, so the object does not jump under
        // the pointer when a drag starts.
        _dragOffset = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public void OnDecorTeleport(Vector3 position) {
        _world.HideDenyIcon();

        _spawnTween?.Kill();
        if (_fadeTween == null) {
            StartFade();
        }

        Vector2 objectPosition = _world.ChangePosInScreen(position);

        // If the target falls on a blocking collider, the deny icon is shown and the object stays
        // put; otherwise it tweens there in 0.3 s.
        if (blockingColliders.CheckAreaOnInclude(Camera.main.WorldToScreenPoint(objectPosition))) {
            _world.ShowDenyIcon(objectPosition);
        } else {
            MoveToPoint(objectPosition, 0.3f);
        }
    }

    public void OnDecorUp() {
        _world.HideDenyIcon();

        // A release without a drag counts as a tap and selects the decoration.
        if (_isDragging == false) {
            DecorationSelected();
            return;
        }

        _isDragging = false;

        // Dropped outside the access area, the object tweens to the nearest in-area point, which
        // is itself kept off blocking colliders.
        if (!_includeInArea) {
            Vector3 distance = _world.GetDistanceToArea(WorldArea.Access, transform.position);
            Vector3 positionInArea = transform.position + distance;
            positionInArea = _world.ChangePosInScreen(positionInArea);

            if (blockingColliders.CheckAreaOnInclude(Camera.main.WorldToScreenPoint(positionInArea))) {
                positionInArea = blockingColliders.GetNearPointFromBound(positionInArea);
            }

            _includeInArea = true;
            MoveToPoint(positionInArea, 0.3f);
            return;
        }

        // Dropped onto a blocking collider, the object tweens to the nearest bound point.
        if (blockingColliders.CheckAreaOnInclude(Camera.main.WorldToScreenPoint(transform.position))) {
            MoveToPoint(blockingColliders.GetNearPointFromBound(transform.position), 0.3f);
            return;
        }

        // The move is reported only when both x and y differ from the press position.
        if (_startPositionOnDecorDown.x != transform.position.x && _startPositionOnDecorDown.y != transform.position.y) {
            DecorationMoved(transform.position);
            _targetPosition = transform.position;
        }

    }

    public void OnDecorDrag() {
        var mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The grab offset is scaled by how much the object's scale has changed since the press,
        // because scale varies with height. For example, offset (1, 0) with the scale magnitude
        // halved gives (0.5, 0).
        var possiblePos = mousePos + _dragOffset * (transform.localScale.magnitude / _startDecorScale.magnitude);

        if (_isDragging == false) {
            // The step that crosses the dead zone only sets the flag; the object starts following
            // on the next step.
            if ((_startPositionOnDecorDown - possiblePos).magnitude > _dragDeadZone) {
                _isDragging = true;
            }

            return;
        }

        transform.position = possiblePos;
        _includeInArea = _world.CheckInArea(WorldArea.Access, possiblePos);

        if (blockingColliders.CheckAreaOnInclude(Camera.main.WorldToScreenPoint(possiblePos))) {
            _world.ShowDenyIcon(possiblePos);
        } else {
            _world.HideDenyIcon();
        }

        UpdateSortingOrder();
        ApplyWorldScale();
    }

    public int GetSortingOrder() {
        return _renderer.sortingOrder;
    }

    /// <summary>
    /// Scale and Reflect only store values; ApplyScale or AnimateScale makes them visible.
    /// </summary>
    public void Scale(float value) {
        _decorationScale = value;
    }

    public void Reflect(bool value) {
        _reflection = value;
    }

    public void ApplyScale() {
        // A negative x scale mirrors the object when reflection is on.
        transform.localScale = new Vector2(
            (_reflection ? -1 : 1) * _worldScale * _decorationScale,
            _worldScale * _decorationScale
        );

        _targetScale = transform.localScale;
    }

    public void AnimateScale() {
        transform.DOScale(new Vector2(
            (_reflection ? -1 : 1) * _worldScale * _decorationScale,
            _worldScale * _decorationScale
        ), 0.3f).OnComplete(() => {
            _targetScale = transform.localScale;
        });
    }

    public virtual void Select() {
    }

    public virtual void Unselect() {
    }

    /// <summary>
    /// Uses renderer.material, which gives this renderer its own material instance, so fades do not
    /// change other decorations.
    /// </summary>
    protected virtual Tween StartTweenFade(float value, float duration) {
        return _renderer.material.DOFade(value, duration);
    }

    protected virtual void SetAlpha(float value) {
        var color = _renderer.material.color;
        color.a = value;
        _renderer.material.color = color;
    }

    private void UpdateSortingOrder() {
        // Objects lower on screen get a higher order and draw in front. For example, y 1.23 gives
        // -123.
        _renderer.sortingOrder = Mathf.RoundToInt(-transform.position.y * 100);
    }

    private void ApplyWorldScale() {
        // Inside the unscale area, a positive value from the world view replaces the height-based
        // scale.
        if (_world.GetUnscaleValue() > 0 && _world.CheckInArea(WorldArea.Unscale, transform.position)) {
            _worldScale = _world.GetUnscaleValue();
        } else {
            // Scale falls linearly from 1.2 at the world's bottom edge to a floor of 0.4, reached
            // two thirds of the way up. For example, WorldSize.y 10 and y 0 give 0.5 * 120 = 60,
            // so 0.6.
            _worldScale = Mathf.Max(Mathf.Min((1 - (transform.position.y + _world.WorldSize.y / 2) / _world.WorldSize.y) * 120, 120), 40) / 100;
        }

        ApplyScale();
    }

    private void MoveToPoint(Vector2 target, float time) {
        // Sorting order and scale are refreshed on every tween frame. On completion the rest
        // position is stored and DecorationMoved receives the local position.
        transform
            .DOMove(target, time, false)
            .OnComplete(() => {
                _targetPosition = transform.position;
                DecorationMoved(transform.localPosition);
            }).OnUpdate(() => {
                UpdateSortingOrder();
                ApplyWorldScale();
            });
    }

    /// <summary>
    /// Zenject factory that builds a view from a Decoration; the installer binds it to
    /// DecorationViewFactory.
    /// </summary>
    public class Factory : PlaceholderFactory<Decoration, BaseDecorationView> { }
}
