/*
 * Shows the level's tasks on a plate that drops in from above the canvas, then lifts back out and
 * destroys itself. Initialize fills one row per task by reusing the serialized row for the first
 * and cloning it beside itself for the rest. Show runs the coroutine that animates the plate and
 * calls the callback after the plate is destroyed.
 */
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;


namespace ObroMex.Match3 {
    [RequireComponent (typeof (RectTransform))]
    public class StartGamePlateView : View, IDisposable {
        [SerializeField]
        private StartGamePlateTaskView _taskView;

        public void Initialize (ITask[] tasks) {
            for (int i = 0; i < tasks.Length; i++) {
                // The serialized row serves as both the first row and the template; with an empty
                // array it is left unfilled.
                var taskView = i == 0 ? _taskView : Instantiate (_taskView, _taskView.transform.parent.transform);
                taskView.Initialize (tasks[i]);
            }
        }

        private IEnumerator ShowRoutine (Action onComplete) {
            var canvas = GetComponentInParent <Canvas> ();
            var canvasRect = canvas.GetComponent <RectTransform> ().rect;
            var halfCanvasHeight = canvasRect.height / 2;
            var halfHeight = GetComponent <RectTransform> ().rect.height / 2;

            // Moves the plate up by half the canvas height plus half its own height, so a plate
            // starting at the centre begins just off the top edge.
            transform.localPosition += new Vector3 (0f, halfCanvasHeight + halfHeight);

            yield return new WaitForSeconds (0.5f);

            // Auto-kill is off so the same tween can be played backwards for the exit; it is
            // killed by hand once rewound.
            var tween = transform.DOLocalMoveY (0f, 0.5f).SetEase (Ease.OutBack).SetAutoKill (false);

            yield return tween.WaitForCompletion ();

            // The plate stays for up to one second, and a left click ends the wait early.
            var timeLeft = 1f;

            while (timeLeft > 0f && !Input.GetMouseButtonDown (0)) {
                timeLeft -= Time.deltaTime;
                yield return null;
            }

            tween.PlayBackwards ();

            yield return tween.WaitForRewind ();

            tween.Kill ();

            Dispose ();

            onComplete ();
        }

        public void Show (Action onComplete) {
            StartCoroutine (ShowRoutine (onComplete));
        }

        #region IDisposable

        public void Dispose () {
            Destroy (gameObject);
        }

        #endregion

        public class Factory : PlaceholderFactory<StartGamePlateView> {}
    }
}
