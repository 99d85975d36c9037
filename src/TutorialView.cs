/*
 * Shows tutorial steps over the UI. These can darken the screen, lift chosen tagged elements above
 * it, show a narrator speech box, and place a pointer arrow beside a target element. ShowTutorial
 * sets all of this up from a TutorialOptions and then plays a lazily built fade sequence forward.
 * HideTutorial plays the sequence backwards and undoes the element lifting. The owner must call
 * Initialize once before use, because that wires the backdrop and confirm clicks to this view's
 * events. LockUI and ReleaseUI only toggle the backdrop, independently of the tutorial state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace ObroMex
{
    [RequireComponent(typeof(RectTransform))]
    public class TutorialView : View
    {
        private const float BackdropAlpha = 0.5f;
        /// <summary>
        /// Sorting order given to the override canvases of pulled elements, so they draw above UI
        /// sorted lower than 30.
        /// </summary>
        private const int PulledElementsSortingOrder = 30;

        [SerializeField] private GameObject _backdrop;
        [SerializeField] private Button _backdropButton;
        [SerializeField] private GameObject _container;
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Image _blackout;
        [SerializeField] private TutorialViewSpeechView _speechView;
        [SerializeField] private Transform _elementPointer;

        private Lazy<Sequence> _tween;
        /// <summary>
        /// Holds only the elements that PullElement changed, so RestorePulledElements strips
        /// exactly those.
        /// </summary>
        private List<GameObject> _pulledElements;

        /// <summary>
        /// The empty default handlers let the events be raised without a null check.
        /// </summary>
        public event Action ConfirmButtonClicked = () => { };
        public event Action BackdropClicked = () => { };

        private void Awake()
        {
            _pulledElements = new List<GameObject>();
            _tween = new Lazy<Sequence>(BuildTween);

            _backdrop.SetActive(false);
            _container.SetActive(false);
        }

        public void Initialize()
        {
            // Calling Initialize more than once adds duplicate listeners, so each click would fire
            // the events several times.
            _backdropButton.onClick.AddListener(() => BackdropClicked());

            _speechView.ConfirmButtonClicked += () => ConfirmButtonClicked();
            _speechView.Initialize();
        }

        public void LockUI()
        {
            _backdrop.SetActive(true);
        }

        public void ReleaseUI()
        {
            _backdrop.SetActive(false);
        }

        public virtual void ShowTutorial(TutorialOptions options)
        {
            Color blackoutColor = _blackout.color;
            // The blackout color is kept, and only its alpha changes: 0.5 when Blackout is set,
            // otherwise fully transparent.
            blackoutColor.a = options.Blackout ? BackdropAlpha : 0f;
            _blackout.color = blackoutColor;

            if (options.PulledElements != null)
            {
                for(int i = 0, l = options.PulledElements.Length; i < l; i++)
                {
                    TutorialOptions.PulledElementData pulledElement = options.PulledElements[ i ];
                    // Elements are found by tag, so a missing tag skips that entry silently. Only
                    // the first object found for a tag is used.
                    var element = GameObject.FindWithTag(pulledElement.Element);
                    if (element != null)
                        PullElement(element, pulledElement.Interactive);
                }
            }

            _speechView.gameObject.SetActive(options.Narrator != null);
            if (options.Narrator != null)
            {
                Sprite sprite = null;
                // The narrator image is a Resources path. An empty path passes a null sprite, and
                // UpdateView then keeps the previous image.
                if ( !string.IsNullOrEmpty(options.Narrator.Image)) {
                    sprite = Resources.Load<Sprite>(options.Narrator.Image);
                }
                
                _speechView.UpdateView(options.Narrator.Speech, options.Narrator.ConfirmText, sprite);
                // Narrator.Position is in viewport units, with (0,0) at bottom-left and (1,1) at
                // top-right. For example, (0.5, 0.5) places the speech box at the screen center.
                _speechView.transform.position = Camera.main.ViewportToScreenPoint(options.Narrator.Position);
            }

            _elementPointer.gameObject.SetActive(options.ElementPointer != null);
            if (options.ElementPointer != null)
            {
                GameObject element = GameObject.FindWithTag(options.ElementPointer.Element);
                if (element != null)
                {
                    Vector3 position = element.transform.position;

                    var rect = element.GetComponent<RectTransform>();

                    // rect.center is the rect's offset from the pivot in local units, so scaling
                    // by lossyScale gives a world offset. For a 200x100 rect with a centered pivot
                    // at scale 1, the center is (0,0) and the size is (200,100).
                    Vector2 rectCenter = Vector2.Scale(rect.rect.center, element.transform.lossyScale);
                    Vector2 rectSize = Vector2.Scale(rect.rect.size, element.transform.lossyScale);

                    var angle = Vector3.zero;
                    var scale = Vector2.one;

                    // With that rect, Top moves the pointer up 50 units to the top edge, rotates
                    // it 270°, and mirrors it on y. Right moves it 100 units right and rotates it
                    // 180°. Bottom moves it 50 units down and rotates it 90°. Left moves it 100
                    // units left and keeps the default rotation and scale.
                    if (options.ElementPointer.Orientation == TutorialOptions.PointerOrientation.Top)
                    {
                        position.x += rectCenter.x;
                        position.y += (rectCenter.y + (rectSize.y / 2f));
                        angle.z = 270f;
                        scale.y = -1f;
                    }
                    else if (options.ElementPointer.Orientation == TutorialOptions.PointerOrientation.Right)
                    {
                        position.x += (rectCenter.x + (rectSize.x / 2f));
                        position.y += rectCenter.y;
                        angle.z = 180f;
                        scale.y = -1f;
                    }
                    else if (options.ElementPointer.Orientation == TutorialOptions.PointerOrientation.Bottom)
                    {
                        position.x += rectCenter.x;
                        position.y += (rectCenter.y - (rectSize.y / 2f));
                        angle.z = 90f;
                    }
                    else if (options.ElementPointer.Orientation == TutorialOptions.PointerOrientation.Left)
                    {
                        position.x += (rectCenter.x - (rectSize.x / 2f));
                        position.y += rectCenter.y;
                    }

                    _elementPointer.transform.localScale = scale;
                    _elementPointer.transform.position = position;
                    _elementPointer.transform.eulerAngles = angle;
                }
            }

            _tween.Value.PlayForward();
        }

        public void HideTutorial()
        {
            // Restoring runs at once and does not wait for the backwards fade, so pulled elements
            // drop back under the blackout while it is still fading out.
            _tween.Value.PlayBackwards();

            RestorePulledElements();
        }

        private bool PullElement(GameObject element, bool interactive)
        {
            // Elements that already have their own Canvas or raycaster are left alone and not
            // recorded, so restoring never strips components they owned.
            if (element.GetComponent<Canvas>() != null || element.GetComponent<GraphicRaycaster>() != null)
            {
                return false;
            }

            Canvas canvas = element.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = PulledElementsSortingOrder;

            // A GraphicRaycaster is needed for clicks to reach the lifted element, because it now
            // has its own canvas.
            if (interactive)
                element.AddComponent<GraphicRaycaster>();

            _pulledElements.Add(element);
            return true;
        }

        private void RestorePulledElements()
        {
            foreach (GameObject pulledElement in _pulledElements)
            {
                // Skips elements destroyed since they were pulled, because Unity's null check is
                // true for destroyed objects.
                if (pulledElement == null)
                    continue;

                // The raycaster is removed first because GraphicRaycaster requires a Canvas on the
                // same object.
                GraphicRaycaster raycaster = pulledElement.GetComponent<GraphicRaycaster>();
                if (raycaster != null)
                    Destroy(raycaster);

                Destroy(pulledElement.GetComponent<Canvas>());
            }

            _pulledElements.Clear();
        }

        private Sequence BuildTween()
        {
            var tween = DOTween.Sequence();

            // Callbacks run at the start in both directions. Forward play activates the container
            // before the fade-in, and backwards play reaches them after the fade-out and
            // deactivates it.
            tween.AppendCallback(() => _container.SetActive(!tween.IsBackwards()));
            tween.AppendCallback(() =>
            {
                if (!tween.IsBackwards())
                    _speechView.Show();
                else
                    _speechView.Hide();
            });
            // Fades the group in from 0 to its current alpha over 0.2 s.
            tween.Append(_canvasGroup.DOFade(0, 0.2f).From());

            tween.SetAutoKill(false);
            tween.Pause();

            return tween;
        }
    }
}
