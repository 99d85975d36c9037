/*
 * Window announcing a booster granted for free, filled entirely from BoosterUnlockedWindowOptions
 * when Initialize runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace ObroMex.Match3
{
    public class BoosterUnlockedWindowOptions : WindowOptions
    {
        public BoosterType Type { get; set; }
        public int Amount { get; set; }
    }

    public class BoosterUnlockedWindow : Window
    {
        [SerializeField] private Text _boosterAmountLabel;
        [SerializeField] private Text _boosterTitleLabel;
        [SerializeField] private Text _boosterSloganLabel;
        [SerializeField] private Image _boosterIconImage;
        [SerializeField] private Button _continueButton;
        [SerializeField] private SpriteAtlas _boosterIconsAtlas;

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            _continueButton.onClick.AddListener(Close);

            // The cast throws InvalidCastException if the window is opened with any other
            // WindowOptions type.
            var boosterWindowOptions = (BoosterUnlockedWindowOptions) options;
            // The amount fills the {0} placeholder of the title string passed to T.GetString and
            // is also shown on its own in the amount label.
            _boosterTitleLabel.text = T.GetString("You get {0} for free", boosterWindowOptions.Amount.ToString());
            _boosterAmountLabel.text = boosterWindowOptions.Amount.ToString();
            _boosterSloganLabel.text =
                BoosterHelpers.GetBoosterSloganTextByBoosterType(boosterWindowOptions.Type);
            // The icon sprite is looked up in the atlas under the name BoosterHelpers gives for
            // the booster type.
            _boosterIconImage.sprite = _boosterIconsAtlas.GetSprite(
                BoosterHelpers.GetBoosterIconNameByBoosterType(boosterWindowOptions.Type));
        }
    }
}
