/*
 * A window announcing a newly reached world. It shows the world's icon and localized name from its
 * options and raises UnlockButtonClicked when its button is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class NewLocationWindowOptions : WindowOptions
    {
        public WorldPrototype World { get; set; }
    }

    public class NewLocationWindow : Window
    {
        public event Action UnlockButtonClicked = delegate { };

        [SerializeField] private Button _unlockButton;
        [SerializeField] private Image _locationIcon;
        [SerializeField] private Text _locationTitle;
        [SerializeField] private SpriteAtlas _locationIconsAtlas;

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            // The options passed in must be a NewLocationWindowOptions with World set, because the
            // icon and the title are both read from it.
            var newLocationWindowOptions = (NewLocationWindowOptions)options;

            // The icon is looked up by the snake_case form of the world's Sid.
            _locationIcon.sprite = _locationIconsAtlas.GetSprite(ChangeCase.CamelCaseToSnakeCase(newLocationWindowOptions.World.Sid));
            _locationTitle.text = T.GetString(newLocationWindowOptions.World.Name);

            _unlockButton.onClick.AddListener(OnSubmit);
        }

        private void OnSubmit()
        {
            UnlockButtonClicked();
        }
    }
}
