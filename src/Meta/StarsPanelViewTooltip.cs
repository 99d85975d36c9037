/*
 * Fills the stars panel tooltip in one of two ways. It shows either an all-stars-earned caption,
 * or the beauty still needed for the next star. The second form adds a fixed coin bonus line and a
 * reward line built from the star's hard currency and booster counts.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class StarsPanelViewTooltip : Tooltip
    {
        [SerializeField]
        private TextMeshProUGUI _captionLabel;
        [SerializeField]
        private GameObject _rewardView;
        [SerializeField]
        private TextMeshProUGUI _awardsLabel;
        [SerializeField]
        private TextMeshProUGUI _bonusLabel;

        public void UpdateView(int stars, int needExperience, StarReward starReward)
        {
            // 0 remaining means there is no next star to reach, so the reward block is hidden and
            // nothing else is updated.
            if (needExperience == 0)
            {
                _captionLabel.text = T.GetString("You've earned all the <sprite name=star>\nat this moment");
                _rewardView.SetActive(false);
                return;
            }
            
            _rewardView.SetActive(true);
            _captionLabel.text = T.GetString("To open the next <sprite name=star> you need\n<sprite name=beauty> {0} more beauty", needExperience.ToString());
            _bonusLabel.text = T.GetString("Bonus: +10 <sprite name=coin> for the level!");
            // A null reward, or one with no hard currency and no boosters, hides only the awards
            // line; the caption and bonus line stay visible.
            if (null == starReward || (0 == starReward.HardCurrency && 0 == starReward.BoostersTypes.Length))
            {
                _awardsLabel.gameObject.SetActive(false);
                return;
            }
            
            _awardsLabel.gameObject.SetActive(true);
            var awardsString = string.Empty;
            if (starReward.HardCurrency > 0)
            {
                awardsString += $"<sprite name=hard_currency> {starReward.HardCurrency.ToString()}";
            }
            
            // Duplicate booster types are grouped into counts in first-seen order, so [A, A, B]
            // becomes A 2 then B 1. Each entry is appended with two leading spaces after any hard
            // currency entry.
            var boosterInfos = starReward.BoostersTypes.GroupBy(type => type)
                .Select(group => new
                {
                    Type = group.Key,
                    Count = group.Count()
                }).ToArray();

            for (var i = 0; i < boosterInfos.Length; ++i)
            {
                awardsString += $"  <sprite name=\"{Match3.BoosterHelpers.GetBoosterIconNameByBoosterType(boosterInfos[i].Type)}\"> {boosterInfos[i].Count.ToString()}";
            }

            _awardsLabel.text = awardsString;
        }
    }
}
