/*
 * Shows a rock with one to three levels as a Spine skeleton. Initialize loads the skeleton for the
 * level and places the view on the base layer. Removal plays a sound, moves the rock to the
 * animation layer, and plays one of three destroy animations at random. It calls back at the
 * falldown event and disposes when the animation finishes. Touch plays a click sound.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
	public class RockView : BaseElementView
	{
		private static readonly string[] DestroyAnimationNames = { "destroy", "destroy2", "destroy3" };
		private const string StartFalldownEventName = "startFalldown";

		private const string ClickSoundId = "rock_click";
		private const string DestroySoundId = "rock_destroy";

		[Inject] private IAudioPlayer _audioPlayer;

		[SerializeField] private SkeletonDataAsset _rockSkeletonDataAsset;
		[SerializeField] private SkeletonDataAsset _rock2SkeletonDataAsset;
		[SerializeField] private SkeletonDataAsset _rock3SkeletonDataAsset;
		[SerializeField] private SkeletonAnimation _skeletonAnimation;

		[SerializeField] private Renderer _renderer;

		public override float Alpha
		{
			get => _skeletonAnimation.Skeleton.A;
			set => _skeletonAnimation.Skeleton.A = value;
		}

		public override int Layer
		{
			get => _renderer.sortingOrder;
			set => _renderer.sortingOrder = value;
		}

		public void Initialize(Rock element)
		{
			// The skeleton data must be set before Initialize(true) rebuilds the skeleton. Levels
			// other than 1 to 3 throw.
			_skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByLevel(element.Level);
			_skeletonAnimation.Initialize(true);

			Layer = FieldViewUtils.Layers.Base;
		}

		private SkeletonDataAsset GetSkeletonDataAssetByLevel(int level)
		{
			switch (level)
			{
				case 1:
					return _rockSkeletonDataAsset;
				case 2:
					return _rock2SkeletonDataAsset;
				case 3:
					return _rock3SkeletonDataAsset;
				default:
					throw new Exception("Unknown element type");
			}
		}

		private IEnumerator RemoveElementRoutine(Action onComplete)
		{
			_audioPlayer.Play(DestroySoundId, false);

			// The layer rises before the animation starts, so the whole destroy plays above
			// neighbouring pieces.
			Layer = FieldViewUtils.Layers.Animation;

			// The upper bound is excluded, so each of the three names can be picked.
			var destroyAnimationName = DestroyAnimationNames[UnityEngine.Random.Range(0, DestroyAnimationNames.Length)];
			var track = _skeletonAnimation.AnimationState.SetAnimation(0, destroyAnimationName, false);

			// Both waiters are built before yielding, so a completion during the event wait is not
			// missed.
			var waitForStartFalldownEvent =
				new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName, true);
			var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);

			yield return waitForStartFalldownEvent;
			// The caller continues at falldown while the rest of the destroy animation still
			// plays.
			onComplete();
			yield return waitForAnimationComplete;
			// RockView has no Dispose of its own, so the BaseElementView dispose runs.
			Dispose();
		}

		public override void RemoveElement(Action onComplete)
		{
			StartCoroutine(RemoveElementRoutine(onComplete));
		}

		public override void Touch()
		{
			_audioPlayer.Play(ClickSoundId, false);
		}

		public new class Factory : PlaceholderFactory<RockView>
		{
		}
	}
}
