/*
 * Drives the slide-up panel of actions for the selected decoration. ShowPanel and HidePanel slide
 * it in and out and report selection changes through events. ShowAcquirePanel switches it to an
 * accept/decline layout with a beauty reward line, and ResetPanel restores the normal layout once
 * a hide finishes. Button clicks become events carrying the selected decoration, or calls to the
 * stored accept and decline callbacks. While a decoration is selected outside an acquisition,
 * Update hides the panel when the pointer presses on other UI. Buttons respond only after
 * Initialize attaches their listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;
using DG.Tweening.Core;

namespace ObroMex.Meta
{
    public class ControlPanelView : View
    {
        [SerializeField]
        private TextMeshProUGUI _beautyInfoLabel;

        [SerializeField]
        private Image _lineImage;

        [SerializeField]
        private Button _declineButton;

        [SerializeField]
        private Button _acceptButton;

        [SerializeField]
        private Button _scaleUpButton;

        [SerializeField]
        private Button _scaleDownButton;

        [SerializeField]
        private Button _reflectButton;

        [SerializeField]
        private Button _archiveButton;

        /// <summary>
        /// The decoration the panel acts on; null while hidden. Every button handler ignores clicks
        /// while it is null.
        /// </summary>
        private Decoration _decoration;

        private RectTransform _rectTransform;

        /// <summary>
        /// Slide-out tween from HidePanel, kept so ShowAcquirePanel can kill it before its
        /// OnComplete resets the acquire layout.
        /// </summary>
        private Tween _hideTween;

        /// <summary>
        /// Set only by ShowAcquirePanel and cleared by ResetPanel. A non-null _onDecline also marks
        /// acquisition mode, which turns off click-outside hiding in Update.
        /// </summary>
        private Action _onDecline;
        private Action _onAccept;

        /// <summary>
        /// Seeded with empty delegates so they can be raised without null checks.
        /// </summary>
        public event Action<Decoration> DecorationSelected = delegate { };
        public event Action<Decoration> DecorationUnselected = delegate { };

        public event Action<Decoration> ScaleUpBtnClicked = delegate { };
        public event Action<Decoration> ScaleDownBtnClicked = delegate { };
        public event Action<Decoration> ReflectBtnClicked = delegate { };
        public event Action<Decoration> ArchiveBtnClicked = delegate { };

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        public void Initialize()
        {
            _declineButton.onClick.AddListener(OnDeclineButtonClicked);
            _acceptButton.onClick.AddListener(OnAcceptButtonClicked);

            _scaleUpButton.onClick.AddListener(OnScaleUpButtonClicked);
            _scaleDownButton.onClick.AddListener(OnScaleDownButtonClicked);
            _reflectButton.onClick.AddListener(OnReflectButtonClicked);
            _archiveButton.onClick.AddListener(OnArchiveButtonClicked);

            ResetPanel();
        }

        private void OnScaleUpButtonClicked()
        {
            if (_decoration != null)
            {
                ScaleUpBtnClicked(_decoration);
            }
        }

        private void OnScaleDownButtonClicked()
        {
            if (_decoration != null)
            {
                ScaleDownBtnClicked(_decoration);
            }
        }

        private void OnReflectButtonClicked()
        {
            if (_decoration != null)
            {
                ReflectBtnClicked(_decoration);
            }
        }

        private void OnArchiveButtonClicked()
        {
            if (_decoration != null)
            {
                ArchiveBtnClicked(_decoration);
            }
        }

        private void OnAcceptButtonClicked()
        {
            // Clearing _onDecline first makes Update treat the panel as out of acquisition mode,
            // so a press on other UI can hide it after acceptance.
            if (_decoration != null && _onAccept != null)
            {
                _onDecline = null;
                _onAccept.Invoke();
            }
        }
        
        private void OnDeclineButtonClicked()
        {
            if (_decoration != null && _onDecline != null)
            {
                _onDecline.Invoke();
            }
        }

        public void ShowPanel(Decoration decoration)
        {
            // Reselecting the shown decoration does nothing: no events and no replayed slide-in.
            if (_decoration == decoration)
            {
                return;
            }

            if (_decoration != null)
            {
                DecorationUnselected(_decoration);
            }

            _decoration = decoration;

            DecorationSelected(_decoration);

            // Places the panel its scaled height below y = 0. For example, a rect height of 300 at
            // lossy scale 0.5 gives y = -150. It then slides up to 0 in 0.2 s.
            _rectTransform.position = new Vector2(_rectTransform.position.x, -_rectTransform.rect.height * _rectTransform.lossyScale.y);
            _rectTransform.DOMoveY(0f, 0.2f);
        }

        public void ShowAcquirePanel(Decoration decoration, int beauty, Action onAccept, Action onDecline)
        {
            _hideTween.Kill();

            // Only a positive reward shows the label and separator line; zero or negative hides
            // both.
            if (beauty > 0)
            {
                _beautyInfoLabel.text = T.GetString("You'll earn: +{0}<sprite name=beauty>", new object[] { beauty.ToString() });
            }

            _beautyInfoLabel.gameObject.SetActive(beauty > 0);
            _lineImage.gameObject.SetActive(beauty > 0);
            _archiveButton.gameObject.SetActive(false);
            _declineButton.gameObject.SetActive(true);
            _acceptButton.gameObject.SetActive(true);

            // Callbacks and layout are set before ShowPanel, so they apply even when ShowPanel
            // returns early for the same decoration.
            _onAccept = onAccept;
            _onDecline = onDecline;

            ShowPanel(decoration);
        }

        private void ResetPanel()
        {
            // Browsing layout: archive shown, accept/decline and reward info hidden, callbacks
            // dropped.
            _archiveButton.gameObject.SetActive(true);
            _declineButton.gameObject.SetActive(false);
            _acceptButton.gameObject.SetActive(false);
            _beautyInfoLabel.gameObject.SetActive(false);
            _lineImage.gameObject.SetActive(false);
            _onAccept = null;
            _onDecline = null;
        }

        public void HidePanel()
        {
            if (_decoration == null)
            {
                return;
            }

            DecorationUnselected(_decoration);

            _decoration = null;

            // ResetPanel runs only after the slide-out ends, so the acquire buttons stay visible
            // while the panel leaves; an acquire panel shown meanwhile stops it.
            _hideTween = _rectTransform.DOMoveY(-_rectTransform.rect.height * _rectTransform.lossyScale.y, 0.2f).OnComplete(() => ResetPanel());
        }

        private void Update()
        {
            // Click-outside hiding runs only while a decoration is selected and no decline
            // callback is pending.
            if (_decoration != null && _onDecline == null)
            {
                CloseIfClickedOnAnotherUIObject();
            }
        }

        /// <summary>
        /// True if the mouse pointer or any active touch is over a UI object known to the current
        /// EventSystem.
        /// </summary>
        bool IsPointerOverGameObject()
        {
            if (EventSystem.current.IsPointerOverGameObject())
                return true;

            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    if (EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void CloseIfClickedOnAnotherUIObject()
        {
            if (Input.GetMouseButton(0))
            {
                // Hides while mouse button 0 is held over some UI object at a point outside this
                // panel's rect. The null camera argument treats the point as plain screen space.
                if (IsPointerOverGameObject() && (!RectTransformUtility.RectangleContainsScreenPoint(_rectTransform, Input.mousePosition, null)))
                {
                    HidePanel();
                }
            }
        }
    }
}
