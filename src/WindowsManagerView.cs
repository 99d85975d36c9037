/*
 * Keeps a stack of popup windows, where the top one is visible, with a shared backdrop behind
 * them. PushWindow creates a window through the factory and either puts it on top and switches to
 * it or, for secondary windows, slips it under the rest so it appears only once the windows above
 * are gone. A window's close event pops it; popping the top hides and destroys it, then shows the
 * next window down. Switching also toggles the hard-currency panel, raises UIHide and UIShow for
 * windows that hide the main UI, and fades the backdrop. Initialize must run before any push.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex
{
    public class WindowsManagerView : View
    {
        [Inject]
        private BaseWindow.Factory _windowFactory;
            
        [SerializeField]
        private Image _backdrop;

        [SerializeField]
        private Button _backdropButton;
            
        [SerializeField]
        private HardCurrencyPanelView _hardCurrencyPanel;
            
        public event Action UIHide = delegate {};
        
        public event Action UIShow = delegate {};

        /// <summary>
        /// The last list entry is the top of the stack; null when the stack is empty.
        /// </summary>
        private BaseWindow CurrentWindow
        {
            get
            {
                var count = _stack.Count;
                return count > 0 ? _stack[count - 1] : null;
            }
        }
        
        private List<BaseWindow> _stack;

        private Tweener _backdropTween;
        
        /// <summary>
        /// Set while a window that raised UIHide is alive, so stacked UI-hiding windows raise
        /// UIHide only once.
        /// </summary>
        private bool _uiHidden;
        
        public void Initialize ()
        {
            _stack = new List<BaseWindow>();

            _backdropButton.onClick.AddListener(OnBackdropClick);
        }
        
        /// <summary>
        /// The backdrop tween is kept alive for reuse rather than auto-killed, so it is killed
        /// here.
        /// </summary>
        private void OnDestroy ()
        {
            if (_backdropTween == null)
                return;
            
            _backdropTween.Kill();
        }

        public void PushWindow (Type windowType, WindowOptions options)
        {
            var window = _windowFactory.Create(windowType);

            // Passing false keeps the window's local layout instead of its world position.
            window.transform.SetParent(transform, false);

            window.Initialize(options);

            // Stays inactive until SwitchWindow shows it.
            window.gameObject.SetActive(false);

            // auto pop window when it is closed
            window.CloseWindow += () => PopWindow(windowType);
            
            // Read before the stack changes, so it is the window that was on top.
            var prevWindow = CurrentWindow;

            // add or put on bottom
            if (!options.Secondary)
            {
                _stack.Add(window);
                
                SwitchWindow(prevWindow, CurrentWindow, false);
            }
            else
            {
                // Placed at index 0, beneath all others; it is shown now only if the stack was
                // empty.
                _stack.Insert(0, window);
                
                // if this new window is the first one, we need to showing it
                if (prevWindow == null)
                    SwitchWindow(prevWindow, CurrentWindow, false);
            }
        }

        /// <summary>
        /// A type selects the topmost window carrying that component, and null selects the top
        /// window. Only removing the top window triggers a switch, which destroys it and shows the
        /// one below.
        /// </summary>
        public void PopWindow (Type windowType)
        {
            var window = windowType != null ? FindWindowInStackByType(windowType) : CurrentWindow;
            
            if (window != null)
            {
                var prevWindow = CurrentWindow;

                _stack.Remove(window);
                
                if (prevWindow == window)
                    SwitchWindow(prevWindow, CurrentWindow, true);
            }
        }

        /// <summary>
        /// Gets previous and next window, start their switching animations 
        /// and change backdrop state
        /// </summary>
        private void SwitchWindow (BaseWindow prevWindow, BaseWindow nextWindow, bool destroyPrevWindow)
        {
            // nested method to handle showing next window in different cases 
            // (when we have previous window and when we don't)
            Action showNextWindow = () =>
            {
                // Null when the stack is now empty: nothing is shown, and the backdrop fades out
                // further down.
                if (nextWindow != null)
                {
                    if (nextWindow.Options.HardCurrencyOn)
                        _hardCurrencyPanel.Show();
                    
                    // The window that hid the UI is marked, so destroying it later raises UIShow.
                    if (nextWindow.Options.UIHiding && !_uiHidden)
                    {
                        nextWindow.UIHidden = true;
                        UIHide();
                        _uiHidden = true;
                    }
                    
                    nextWindow.gameObject.SetActive(true);
                    nextWindow.Show(() => {});
                }
            };
            
            // hide previous window
            if (prevWindow != null)
            {
                // The UI comes back as soon as the hiding window starts to close, not after its
                // hide animation.
                if (destroyPrevWindow && prevWindow.UIHidden)
                {
                    UIShow();
                    _uiHidden = false;
                }

                if (prevWindow.Options.HardCurrencyOn)
                    _hardCurrencyPanel.Hide();
                
                // The next window waits for this hide animation to end; a window that is only
                // covered is deactivated and kept for when it returns to the top.
                prevWindow.Hide(() =>
                {
                    if (destroyPrevWindow)
                        Destroy(prevWindow.gameObject);
                    else
                        prevWindow.gameObject.SetActive(false);
                    
                    showNextWindow();
                });
            }
            else
                showNextWindow();

            // change backdrop
            
            if (_backdropTween == null)
            {
                // From makes the tween run from alpha 0 up to the backdrop's set alpha. Paused and
                // not auto-killed, it is replayed forward and backward on every switch, and
                // rewinding it fully hides the backdrop object.
                _backdropTween = _backdrop.DOFade(0f, 0.3f).From().Pause().SetAutoKill(false);

                _backdropTween.OnRewind(() => _backdrop.gameObject.SetActive(false));
            }

            // Any remaining window brings or keeps the backdrop in, while an empty stack fades it
            // out.
            if (nextWindow != null)
            {
                _backdrop.gameObject.SetActive(true);

                _backdropTween.PlayForward();
            }
            else
                _backdropTween.PlayBackwards();
        }

        private BaseWindow FindWindowInStackByType (Type windowType)
        {
            // Searches from the top down, so with two windows of one type the upper one is found;
            // GetComponent also matches derived types.
            for (int i = _stack.Count - 1; i >= 0; i--)
            {
                if (_stack[i].gameObject.GetComponent(windowType) != null)
                    return _stack[i];
            }

            return null;
        }
        
        private void OnBackdropClick ()
        {
            var window = CurrentWindow;

            // Windows whose options set Fixed ignore backdrop clicks.
            if (window != null && !window.Options.Fixed)
                window.Close();
        }
    }
}
