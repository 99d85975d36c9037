/*
 * Shows one cell of the decoration store grid, either as an empty slot or as a filled decoration
 * item, and reports clicks on a filled item as its decoration id. SetData fills the item and
 * decides its state from the availability flag and the stored count, and SetEmpty turns the cell
 * back into a placeholder. Both of them and the click handler share _decorationId, and a value of
 * 0 means there is nothing to acquire.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    [RequireComponent(typeof(Button))]
    public class DecorationStoreDecorationView : View
    {
        public event Action<int> AcquireDecorationButtonClicked = delegate { };

        [SerializeField] private Image _decorationImage;
        [SerializeField] private GameObject _experiencePanel;
        [SerializeField] private Text _experienceLabel;
        [SerializeField] private GameObject _pricePanel;
        [SerializeField] private Text _priceLabel;
        [SerializeField] private Text _infoLabel;
        [SerializeField] private SpriteAtlas _spriteAtlas;
        [SerializeField] private GameObject _notificator;
        [SerializeField] private GameObject _emptyItem;
        [SerializeField] private GameObject _availableItem;

        private Button _button;
        private int _decorationId;

        /// <summary>
        /// The Button is fetched here, so SetData must not run before Awake. RequireComponent
        /// guarantees the Button exists.
        /// </summary>
        private void Awake()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClick);
        }

        /// <summary>
        /// There are three states. A locked item is half transparent, cannot be clicked and shows
        /// its unlock level. An available item with stored copies shows the stored count instead of
        /// its price. An available item with no stored copies shows its price and experience and
        /// hides the info label.
        /// </summary>
        public void SetData(DecorationPrototype decoration, int experience, int archivedItemsCount, bool available, bool isNew)
        {
            _decorationId = decoration.Id;

            _emptyItem.SetActive(false);
            _availableItem.SetActive(true);

            _button.interactable = available;
            // The sprite name in the atlas is the snake_case form of the prototype's Sid.
            _decorationImage.sprite = _spriteAtlas.GetSprite(ChangeCase.CamelCaseToSnakeCase(decoration.Sid));
            _decorationImage.color = new Color(1f, 1f, 1f, !available ? 0.5f : 1f);
            _decorationImage.SetNativeSize();

            _experiencePanel.SetActive(available && archivedItemsCount == 0);
            _experienceLabel.text = $"+{experience}";

            _pricePanel.SetActive(available && archivedItemsCount == 0);
            _priceLabel.text = decoration.Price.ToString();

            _infoLabel.gameObject.SetActive(!available || archivedItemsCount > 0);
            _infoLabel.text = !available ? T.GetString("Unlocks at level {0}", decoration.AccessLevel) : T.GetString("Stored: {0}", archivedItemsCount);

            _notificator.SetActive(isNew);
        }

        public void SetEmpty()
        {
            _decorationId = 0;

            _emptyItem.SetActive(true);
            _availableItem.SetActive(false);
            _notificator.SetActive(false);
        }

        /// <summary>
        /// Empty slots have an id of 0, so clicking them raises nothing.
        /// </summary>
        private void OnClick()
        {
            if (_decorationId > 0) { AcquireDecorationButtonClicked.Invoke(_decorationId);}
        }
    }
}
