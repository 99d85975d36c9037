/*
 * Level-complete window. CompleteLevelWindowOptions carries the coin rewards. Initialize starts
 * the four reward counters and routes both buttons to SubmitButtonClicked. The mediator then
 * supplies the star count and the unlocked decorations. From Start, a coroutine keeps spawning
 * firework animations on alternating sides for as long as the window lives.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using DG.Tweening;
using GameModel;
using ObroMex.Meta;
using Zenject;
using NGettext;
using Logger = GameModel.Logger;

namespace ObroMex.Match3
{
	public class CompleteLevelWindowOptions : WindowOptions
	{
		public CompleteLevelWindowOptions()
		{
			// Every level-complete window is marked Fixed; the remaining members are reward values
			// that the caller sets.
			Fixed = true;
		}

		public int LevelReward { get; set; }
		public int MovesReward { get; set; }
		public int StarsReward { get; set; }
		public int TotalReward { get; set; }
	}

	public class CompleteLevelWindow : Window
    {
        private const string ShowSoundId = "complete_level_jingle";

        [SerializeField, UsedImplicitly] private GradualCounterLabel _levelRewardLabel;
        [SerializeField, UsedImplicitly] private GradualCounterLabel _movesRewardLabel;
        [SerializeField, UsedImplicitly] private GradualCounterLabel _starsRewardLabel;
        [SerializeField, UsedImplicitly] private GradualCounterLabel _totalRewardLabel;
		[SerializeField, UsedImplicitly] private TMPTextTooltip _tooltip;
        [SerializeField, UsedImplicitly] private Button _submitButton;
		[SerializeField, UsedImplicitly] private Button _rejectButton;
		[SerializeField, UsedImplicitly] private SkeletonGraphic _fireworkGraphic;
        [SerializeField, UsedImplicitly] private CompleteLevelWindowDecorationView _decorationView;

        public event Action SubmitButtonClicked = () => { };

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

			var windowOptions = (CompleteLevelWindowOptions)Options;

			// The second argument steps by 0.8 from label to label (0, 0.8, 1.6, 2.4), so the
			// level, moves, stars and total counters are staggered in that order.
			_levelRewardLabel.UpdateGradually(windowOptions.LevelReward, 0f);
            _movesRewardLabel.UpdateGradually(windowOptions.MovesReward, 0.8f);
            _starsRewardLabel.UpdateGradually(windowOptions.StarsReward, 1.6f);
            _totalRewardLabel.UpdateGradually(windowOptions.TotalReward, 2.4f);
			_submitButton.onClick.AddListener(() => SubmitButtonClicked());
			// Reject raises the same event as submit, so both buttons end the level the same way.
			_rejectButton.onClick.AddListener(() => SubmitButtonClicked());
        }

        public void InitializeByMediator(int stars, DecorationPrototype[] decorations)
        {
			var windowOptions = (CompleteLevelWindowOptions)Options;

			// The localized string takes the star reward as {0} and the collected star count as
			// {1}; the <sprite name=...> tags are inline TextMeshPro sprite markup kept in the
			// text.
			_tooltip.Initialize(T.GetString("Star Bonus\nYou get <sprite name=coin> {0}\nfor <sprite name=star> {1} collected", windowOptions.StarsReward.ToString(), stars.ToString()));

			// With no decorations the template view is hidden. Otherwise the template shows the
			// first one and clones under the same parent show the rest; for example, three
			// decorations give the template plus two clones.
			if (decorations.Length == 0)
			{
				_decorationView.gameObject.SetActive(false);
			}

			for (int i = 0; i < decorations.Length; i++)
			{
				var decorationView = i == 0
					? _decorationView
					: Instantiate(_decorationView, _decorationView.transform.parent);

				decorationView.Initialize(decorations[i]);
			}
        }

        private void Start()
        {
            // The coroutine has no exit of its own; it ends when this object is deactivated or
            // destroyed.
            StartCoroutine(ShowFirework());
        }

        private IEnumerator ShowFirework()
        {
            var skins = new[] { "blue", "green", "orange", "violet" };
			var animationNames = new[] { "animation", "animation2", "animation3" };
            var fireworkSide = 1;

            while (true)
            {
                // Integer Random.Range excludes the upper bound, so the wait is 0.3 times 1 to 5,
                // which is 0.3 to 1.5 seconds.
                yield return new WaitForSeconds(0.3f * UnityEngine.Random.Range(1, 6));
                
                var fireworkGraphic = Instantiate(_fireworkGraphic, _fireworkGraphic.transform.parent.transform);
                // x has a magnitude of 420 to 434, and its sign flips on each spawn via
                // fireworkSide; y is -250 to 249.
                fireworkGraphic.transform.localPosition = new Vector2(UnityEngine.Random.Range(420, 435) * fireworkSide, UnityEngine.Random.Range(-250, 250));
                fireworkGraphic.Skeleton.SetSkin(skins[UnityEngine.Random.Range(0, skins.Length)]);

				// Track 0 plays once without looping, so Complete fires a single time and destroys
				// this clone.
				var track = fireworkGraphic.AnimationState.SetAnimation(0, animationNames[UnityEngine.Random.Range(0, animationNames.Length)], false);
                fireworkSide *= -1;

				track.Complete += trackEntry => Destroy(fireworkGraphic.gameObject);
            }
        }

        #region Overrides

        public override string ShowSound { get { return ShowSoundId; } }

        #endregion
    }
}
