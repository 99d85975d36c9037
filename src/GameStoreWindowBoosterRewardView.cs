/*
 * Shows one booster reward inside a kit: the amount gets an x prefix, so 3 becomes "x3", and the
 * icon is taken from a sprite atlas by the name BoosterHelpers gives for the type.
 */
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace ObroMex
{
    public class GameStoreWindowBoosterRewardView : View
    {
        [SerializeField]
        private Text _amountLabel;
        
        [SerializeField]
        private Image _image;

        [SerializeField]
        private SpriteAtlas _boosterIconsAtlas;
        
        public void Initialize (BoosterType type, int amount)
        {
            _amountLabel.text = $"x{amount}";

            _image.sprite = _boosterIconsAtlas.GetSprite(BoosterHelpers.GetBoosterIconNameByBoosterType(type));
        }
    }
}
