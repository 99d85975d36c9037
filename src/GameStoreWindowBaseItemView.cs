/*
 * Base for store tiles that appear after a delay: Show starts a coroutine that waits, sets the
 * animator's "Shown" flag, then calls the OnShow hook that subclasses override.
 */
using System.Collections;
using UnityEngine;

namespace ObroMex
{
    public abstract class GameStoreWindowBaseItemView : View
    {
        [SerializeField]
        protected Animator _animator;

        private IEnumerator ShowRoutine (float delay)
        {
            yield return new WaitForSeconds(delay);

            _animator.SetBool("Shown", true);

            OnShow();
        }

        public virtual void Show (float delay)
        {
            StartCoroutine(ShowRoutine(delay));
        }

        protected virtual void OnShow ()
        {

        }
    }
}
