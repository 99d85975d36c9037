using UnityEngine;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Joins a view to the signals: sits on the view's GameObject, takes that view as View, and
    /// calls OnRegister once it is both injected and started, OnRemove when it is destroyed.
    /// </summary>
    public abstract class Mediator<TView> : MonoBehaviour where TView : View
    {
        protected TView View { get; private set; }

        private bool _injected;
        private bool _started;
        private bool _registered;

        /// <summary>
        /// Called by the container after the fields are injected. Scene objects are injected
        /// before they start, but in the preloader the context runs only after Start, so either
        /// event may come last.
        /// </summary>
        [Inject]
        private void OnInjected()
        {
            _injected = true;
            TryRegister();
        }

        /// <summary>
        /// Windows are injected when created but start only when first shown, after Initialize has
        /// set their options, so OnRegister can read them.
        /// </summary>
        private void Start()
        {
            _started = true;
            TryRegister();
        }

        private void TryRegister()
        {
            if (!_injected || !_started)
            {
                return;
            }

            View = GetComponent<TView>();
            _registered = true;
            OnRegister();
        }

        /// <summary>
        /// Only a registered mediator is removed, so OnRemove never unlistens what OnRegister did
        /// not listen.
        /// </summary>
        private void OnDestroy()
        {
            if (!_registered)
            {
                return;
            }

            _registered = false;
            OnRemove();
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
