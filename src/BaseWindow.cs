using System;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Base of every window the WindowsManagerView stacks: holds the options it was opened with,
    /// shows and hides itself with its own animation, and asks the manager to pop it on Close.
    /// </summary>
    public abstract class BaseWindow : View
    {
        /// <summary>
        /// Creates a window by its type; WindowFactory instantiates the matching prefab.
        /// </summary>
        public class Factory : PlaceholderFactory<Type, BaseWindow>
        {
        }

        [Inject]
        private IAudioPlayer _audioPlayer;

        /// <summary>
        /// The manager subscribes to pop the window; raised once, by the first Close.
        /// </summary>
        public event Action CloseWindow = delegate {};

        /// <summary>
        /// Kept after Close, so mediators can still read them while the window hides.
        /// </summary>
        public WindowOptions Options { get; private set; }

        /// <summary>
        /// Set by the manager on the window that hid the UI, so the UI comes back when that
        /// window is destroyed.
        /// </summary>
        public bool UIHidden { get; set; }

        /// <summary>
        /// Sound played as the window shows. The plain windows' id is not known here, so they
        /// play none; windows with a jingle override it.
        /// </summary>
        public virtual string ShowSound
        {
            get { return null; }
        }

        private bool _closed;

        /// <summary>
        /// Called by the manager right after creation, before the window is first shown.
        /// Overrides call this first.
        /// </summary>
        public virtual void Initialize(WindowOptions options)
        {
            Options = options;
        }

        /// <summary>
        /// Plays the show animation; onComplete runs when the window is ready.
        /// </summary>
        public abstract void Show(Action onComplete);

        /// <summary>
        /// Plays the hide animation; the manager deactivates or destroys the window in onComplete.
        /// </summary>
        public abstract void Hide(Action onComplete);

        /// <summary>
        /// Asks the manager to pop this window. A second call (a backdrop tap during the hide, or
        /// a mediator closing an already closed window) does nothing, so no other window of the
        /// same type is popped by mistake.
        /// </summary>
        public void Close()
        {
            if (_closed)
            {
                return;
            }

            _closed = true;
            CloseWindow();
        }

        protected void PlayShowSound()
        {
            if (ShowSound != null)
            {
                _audioPlayer.Play(ShowSound);
            }
        }

        /// <summary>
        /// No window has a hide sound, so this plays none.
        /// </summary>
        protected void PlayHideSound()
        {
        }
    }
}
