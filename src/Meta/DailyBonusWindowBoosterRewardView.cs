/*
 * Shows a booster reward. Initialize looks up the icon sprite in the atlas, by the name
 * BoosterHelpers gives for the type, and sets Initialized so that DailyBonusWindow clones this
 * view for later booster rewards.
 */
using ObroMex.Match3;
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Object = UnityEngine.Object;
namespace ObroMex.Meta
{
    public class DailyBonusWindowBoosterRewardView : View
    {
        [SerializeField]
        private Image _awardIcon;
        [SerializeField]
        private SpriteAtlas _boosterIconsAtlas;

        public bool Initialized { get; set; }
        
        public void Initialize(BoosterType type)
        {
            _awardIcon.sprite = _boosterIconsAtlas.GetSprite(BoosterHelpers.GetBoosterIconNameByBoosterType(type));

            Initialized = true;
        }
    }
}
