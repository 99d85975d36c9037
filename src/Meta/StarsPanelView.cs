/*
 * Draws the player's star count, a progress slider toward the next star and its tooltip, and
 * spawns the beauty points that fly into the slider. Initialize sets everything at once and must
 * run first, because it caches the RectTransform that CollectExperience reads. UpdateView animates
 * from the current state with a DOTween sequence. Fly views are created under the panel's parent,
 * which is where HideAllBeauties looks for them.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ObroMex.Meta
{
    public class StarsPanelView : View
    {
        [SerializeField]
        private Text _starLabel;
        [SerializeField]
        private StarsPanelViewTooltip _tooltip;
        [SerializeField]
        private Slider _progressSlider;
        [SerializeField]
        private FlyBeautyView _flyBeautyViewPrefab;

        /// <summary>
        /// Star count the slider currently shows; UpdateView compares the new count against it to
        /// decide whether to play a full-bar rollover.
        /// </summary>
        private int _stars;
        
        private RectTransform _rectTransform;

        private Sequence _updateSequence;
        
        public void Initialize(int stars, float progress, int nextStarNeededExperience, StarReward nextStarReward)
        {
            _stars = stars;
            
            _starLabel.text = stars.ToString();
            _progressSlider.value = progress;
            
            _tooltip.UpdateView(stars, nextStarNeededExperience, nextStarReward);

            _rectTransform = GetComponent<RectTransform>();
        }

        public void UpdateView(int stars, float progress, int nextStarNeededExperience, StarReward nextStarReward)
        {
            // A newer update kills the running sequence so two sequences do not drive the slider
            // at once. If a sequence is killed before its first callback, _stars keeps the old
            // count and the next update replays the rollover.
            if (null != _updateSequence && _updateSequence.IsActive())
                _updateSequence.Kill();
            
            var sequence = DOTween.Sequence();

            // For example, going from 3 stars at 0.8 to 4 stars at 0.2: the bar fills to 1, resets
            // to 0 and shows 4, then fills to 0.2. A jump of several stars still plays a single
            // rollover.
            if (_stars < stars)
            {
                sequence.Append(_progressSlider.DOValue(1.0f, .5f));
                sequence.AppendCallback(() =>
                {
                    _progressSlider.value = 0;
                    _stars = stars;
                    _starLabel.text = stars.ToString();
                });
            }
            sequence.Append(_progressSlider.DOValue(progress, .5f));
            
            // The label and tooltip change only at the end of the sequence, after the slider
            // settles.
            sequence.AppendCallback(() =>
            {
                _starLabel.text = stars.ToString();
                _tooltip.UpdateView(stars, nextStarNeededExperience, nextStarReward);
            });

            _updateSequence = sequence;
        }

        public void CollectExperience(Vector3 decorPosition, Action onComplete)
        {
            var flyBeautyView = Instantiate(_flyBeautyViewPrefab, transform.parent);
            
            flyBeautyView.Initialize(Camera.main.WorldToScreenPoint(decorPosition));
            // Target x is the bar's current fill point: the left edge, plus 12% of the width, plus
            // 87% of the width times the slider value, all scaled by lossyScale.x. For example,
            // rect.x -100, width 200 and value 0.5 give -100 + 24 + 87 = 11 before scaling.
            flyBeautyView.StartFly(_progressSlider.transform, new Vector3(
                (_rectTransform.rect.x + 
                 _rectTransform.rect.width * .12f + 
                 _rectTransform.rect.width * .87f * _progressSlider.value) * _rectTransform.lossyScale.x,
                0), onComplete);
        }

        /// <summary>
        /// Only the parent's children with a fly bonus component (CollectExperience puts them there)
        /// are disposed; other children are left alone.
        /// </summary>
        public void HideAllBeauties()
        {
            foreach (Transform child in transform.parent)
            {
                var bonusView = child.GetComponent<BaseFlyBonusView>();
                if (null == bonusView)
                    continue;
                
                bonusView.Dispose();
            }
        }
    }
}
