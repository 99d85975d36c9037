/*
 * Renders a single world entry in the locations window. It shows the world's name, star
 * requirement and image, and its active, available and locked visuals come from the two flags the
 * caller passes in. A press on its switch button is passed on as SwitchButtonClicked.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class LocationsWindowLocationView : View
    {
        public event Action SwitchButtonClicked = delegate { };

        [SerializeField] private GameObject _activeView;
        [SerializeField] private Image _activeGlow;
        [SerializeField] private Image _activeCaptionBg;
        [SerializeField] private GameObject _normalView;
        [SerializeField] private GameObject _switchButton;
        [SerializeField] private GameObject _lockView;
        [SerializeField] private Text _starsLabel;
        [SerializeField] private Text _nameLabel;
        [SerializeField] private Image _worldImage;
        [SerializeField] private SpriteAtlas _spriteAtlas;

        public void Initialize(WorldPrototype world, bool isActive, bool isAvailable)
        {
            _activeGlow.gameObject.SetActive(isActive);
            _activeCaptionBg.enabled = isActive;

            _starsLabel.text = world.NeedStars.ToString();
            _nameLabel.text = T.GetString(world.Name);

            // The current world has no switch button, because switching to it would do nothing.
            _switchButton.SetActive(!isActive);
            _activeView.SetActive(isActive);
            _normalView.SetActive(isAvailable);
            _lockView.SetActive(!isAvailable);

            _worldImage.sprite = _spriteAtlas.GetSprite(ChangeCase.CamelCaseToSnakeCase(world.Sid));
            // Only the alpha is changed, so any tint set on the image is kept. Locked worlds are
            // drawn at 0.5 alpha.
            var color = _worldImage.color;
            color.a = !isAvailable ? 0.5f : 1f;
            _worldImage.color = color;

            _switchButton.GetComponent<Button>().onClick.AddListener(() => { SwitchButtonClicked(); });
        }
    }
}
