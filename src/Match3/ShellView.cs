/*
 * Shows a layered shell with four levels as a Spine skeleton. Initialize loads the skeleton for
 * the level, raises the layer by the level, and enables the spawn animation only for levels 1 and
 * 2. Removal plays the destroy animation. At the falldown event it moves to the animation layer
 * and calls back, then disposes when the animation ends.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
	public class ShellView : BaseElementView
	{
		private const string SpawnAnimationName = "spawn";
		private const string DestroyAnimationName = "destroy";

		private const string StartFalldownEventName = "startFalldown";

		[SerializeField] private SkeletonDataAsset _shellSkeletonDataAsset;
		[SerializeField] private SkeletonDataAsset _shell2SkeletonDataAsset;
		[SerializeField] private SkeletonDataAsset _shell3SkeletonDataAsset;
		[SerializeField] private SkeletonDataAsset _shell4SkeletonDataAsset;
		[SerializeField] private SkeletonAnimation _skeletonAnimation;

		[SerializeField] private Renderer _renderer;

		private bool _spawnAnimation;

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

		public void Initialize(Shell element)
		{
			_skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByLevel(element.Level);
			_skeletonAnimation.Initialize(true);

			// Levels 3 and 4 spawn with no animation.
			_spawnAnimation = element.Level <= 2;

			// Higher levels sort higher: level 3 goes on Base + 3.
			Layer = FieldViewUtils.Layers.Base + element.Level;
		}

		public override void SpawnElement(Action onComplete)
		{
			if (_spawnAnimation)
			{
				// The spawn animation is not awaited; the callback below runs in the same frame.
				_skeletonAnimation.state.SetAnimation(0, SpawnAnimationName, false);
			}

			onComplete();
		}

		private IEnumerator RemoveElementRoutine(Action onComplete)
		{
			var track = _skeletonAnimation.AnimationState.SetAnimation(0, DestroyAnimationName, false);

			var waitForStartFalldownEvent =
				new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName, true);
			var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);

			yield return waitForStartFalldownEvent;
			// Unlike the rock, the layer rises only at falldown, so the first part of the destroy
			// plays on the level's own layer.
			Layer = FieldViewUtils.Layers.Animation;
			onComplete();
			yield return waitForAnimationComplete;
			// The disposal waits for the whole destroy animation, even though the callback already
			// fired.
			Dispose();
		}

		public override void RemoveElement(Action onComplete)
		{
			StartCoroutine(RemoveElementRoutine(onComplete));
		}

		private SkeletonDataAsset GetSkeletonDataAssetByLevel(int level)
		{
			switch (level)
			{
				case 1:
					return _shellSkeletonDataAsset;
				case 2:
					return _shell2SkeletonDataAsset;
				case 3:
					return _shell3SkeletonDataAsset;
				case 4:
					return _shell4SkeletonDataAsset;
				default:
					// Levels other than 1 to 4 throw, so Initialize fails for them.
					throw new Exception("Unknown element type");
			}
		}

		public new class Factory : PlaceholderFactory<ShellView>
		{
		}
	}
}
