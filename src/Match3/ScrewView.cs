/*
 * Shows a screw that shifts a set of element views. Initialize sets the screw layer, the flip and
 * the moves label, and Install loops idle on track 0. ActivateElement hides the label and speeds
 * track 0 up frame by frame. It plays the action on track 1 and, at the move event, tweens every
 * given element to its position at the same time. After the tween and the slow_down event it eases
 * the speed back to 1, shows the label again, and calls back. Install must have set track 0 first,
 * because activation reads that track.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex.Match3
{
	public class ScrewView : BaseElementView
	{
		private const string IdleAnimationName = "idle";
		private const string ActionAnimationName = "action";

		private const string StartMoveEventName = "move";
		private const string SlowDownEventName = "slow_down";
		
		[SerializeField] private SkeletonAnimation _skeletonAnimation;

		[SerializeField] private Renderer _renderer;

		[SerializeField] private Text _movesLabel;
		[SerializeField] private Canvas _canvas;
		
		public override float Alpha
		{
			get => _skeletonAnimation.Skeleton.A;
			set => _skeletonAnimation.Skeleton.A = value;
		}

		public override int Layer
		{
			get => _renderer.sortingOrder;
			set
			{
				_renderer.sortingOrder = value;
				// The canvas that holds the moves label gets the same sorting order as the
				// skeleton.
				_canvas.sortingOrder = value;
			}
		}

		public void Initialize(Screw element)
		{
			Layer = FieldViewUtils.Layers.Screw;

			// The flip must be set before Initialize(true) rebuilds the skeleton.
			_skeletonAnimation.initialFlipX = element.Reversed;
			_skeletonAnimation.Initialize(true);

			UpdateMovesValue(element.InitialMoves);
		}

		public override void Install()
		{
			_skeletonAnimation.AnimationState.SetAnimation(0, IdleAnimationName, true);
		}

		private IEnumerator ActivateRoutine(BaseElementView[] elements, Vector2[] positions, Action onComplete)
		{
			_movesLabel.enabled = false;

			// The track entry is captured once, and both speed ramps change this same idle entry.
			var mainTrack = _skeletonAnimation.AnimationState.GetCurrent(0);

			// The speed rises by 0.1 per frame from 1 to about 4, which takes roughly 30 frames.
			for (var timeScale = 1f; timeScale <= 4f; timeScale += 0.1f)
			{
				mainTrack.TimeScale = timeScale;
				yield return null;
			}

			// The action plays on track 1, so idle keeps spinning on track 0 at the raised speed.
			_skeletonAnimation.AnimationState.SetAnimation(1, ActionAnimationName, false);

			// Both waiters are built before yielding, so slow_down is caught even if it fires
			// while the tween runs.
			var waitStartMoveEvent = new WaitForSpineEvent(_skeletonAnimation.AnimationState, StartMoveEventName, true);
			var waitSlowDownEvent = new WaitForSpineEvent(_skeletonAnimation.AnimationState, SlowDownEventName, true);

			yield return waitStartMoveEvent;

			var sequence = DOTween.Sequence();

			for (var i = 0; i < elements.Length; i++)
			{
				// Every tween is inserted at time 0, so all the elements move together over 0.4
				// seconds. elements[i] goes to the local position positions[i], so positions needs
				// at least as many entries as elements.
				sequence.Insert(0f,
					elements[i].transform.DOLocalMove(positions[i], 0.4f));
			}

			yield return sequence.WaitForCompletion();

			yield return waitSlowDownEvent;

			// The speed drops by 0.2 per frame, and Max keeps it from falling below 1 on the last
			// steps.
			for (var timeScale = 4f; timeScale >= 1f; timeScale -= 0.2f)
			{
				mainTrack.TimeScale = Math.Max(1f, timeScale);
				yield return null;
			}

			_movesLabel.enabled = true;

			onComplete();
		}

		public void ActivateElement(BaseElementView[] elements, Vector2[] positions, Action onComplete)
		{
			StartCoroutine(ActivateRoutine(elements, positions, onComplete));
		}


		public void UpdateMoves(int amount)
		{
			UpdateMovesValue(amount);
		}

		private void UpdateMovesValue(int amount)
		{
			// Zero or a negative number shows an empty label, and any positive count shows as
			// digits.
			_movesLabel.text = amount <= 0 ? string.Empty : amount.ToString();
		}

		public new class Factory : PlaceholderFactory<ScrewView>
		{
		}
	}
}
