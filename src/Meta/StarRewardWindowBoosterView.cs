/*
 * Fills one booster reward entry. The icon is looked up in the atlas by the name BoosterHelpers
 * gives for the type, and the label shows the amount, e.g. x3.
 */
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace ObroMex.Meta {
    public class StarRewardWindowBoosterView : View {
        #region Inspector

        [SerializeField] private Image _awardIcon;
        [SerializeField] private Text _awardLabel;
        [SerializeField] private SpriteAtlas _boosterIconsAtlas;

        #endregion

        public void Initialize(BoosterType type, int amount) {
            _awardIcon.sprite = _boosterIconsAtlas.GetSprite(
                BoosterHelpers.GetBoosterIconNameByBoosterType(type));
            _awardLabel.text = $"x{amount}";
        }
    }
}
