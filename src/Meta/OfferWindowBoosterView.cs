/*
 * Shows one booster reward as an icon taken from the booster atlas by its type, with the amount
 * written beside it.
 */
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class OfferWindowBoosterView : View
    {
        [SerializeField] private Image _awardIcon;
        [SerializeField] private Text _awardLabel;
        [SerializeField] private SpriteAtlas _boosterIconsAtlas;

        public void Initialize(BoosterType type, int amount)
        {
            _awardIcon.sprite = _boosterIconsAtlas.GetSprite(BoosterHelpers.GetBoosterIconNameByBoosterType(type));
            _awardLabel.text = amount.ToString();
        }
    }
}
