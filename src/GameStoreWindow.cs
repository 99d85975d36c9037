/*
 * Builds and animates the in-game store window. The mediator passes in the currency balance, the
 * product list and the IDs already bought. Every product gets a view in the full layout, and a few
 * are picked for the short layout, which ends with a "show more" tile. Each item view's buy click
 * is forwarded as PurchaseRequested with that product's ID. All created views share one list that
 * drives a staggered show animation, which runs after the fade-in and again when "show more" swaps
 * the short layout for the full one, so InitializeByMediator must run before Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex
{
    [RequireComponent (typeof(CanvasGroup))]
    public class GameStoreWindow : BaseWindow
    {
        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private GameStoreWindowProductItemView _packItemPrefab;

        [SerializeField]
        private GameStoreWindowProductItemView _hardCurItemPrefab;
        
        [SerializeField]
        private GameStoreWindowShowMoreItemView _showMoreItemPrefab;

        [SerializeField]
        private GameObject _packItemsViewFull;
        
        [SerializeField]
        private GameObject _hardCurItemsViewFull;

        [SerializeField]
        private GameObject _packItemsViewSmall;
        
        [SerializeField]
        private GameObject _hardCurItemsViewSmall;

        [SerializeField]
        private GameObject _shortView;
        
        [SerializeField]
        private GameObject _fullView;

        [SerializeField]
        private ScrollRect _fullViewScrollRect;

        [SerializeField]
        private Text _hardCurrencyLabel;

        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check; the mediator
        /// subscribes to it to start a purchase.
        /// </summary>
        public event Action<string> PurchaseRequested = delegate {};

        private CanvasGroup _canvasGroup;
        private string[] _purchasedProducts;
        
        private StoreProduct[] _products;

        /// <summary>
        /// Holds every view created, full layout first and then short, in creation order;
        /// PlayItemsShowAnimation walks it to assign the stagger delays.
        /// </summary>
        private List<GameStoreWindowBaseItemView> _productViews;

        private void Awake ()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        public override void Initialize (WindowOptions options)
        {
            base.Initialize(options);

            _closeButton.onClick.AddListener(Close);
        }
        
        /// <summary>
        /// The short pick reads _products and _purchasedProducts, so both are stored before any
        /// view is built.
        /// </summary>
        public void InitializeByMediator (int hardCurrency, StoreProduct[] products, string[] purchasedProducts)
        {
            _products = products;
            _purchasedProducts = purchasedProducts;

            _hardCurrencyLabel.text = hardCurrency.ToString();

            _productViews = new List<GameStoreWindowBaseItemView>();

            foreach (var product in _products)
                CreateItemViewForFull(product);

            InitShortViewItems();
        }

        public override void Show(Action onComplete)
        {
            var sq = DOTween.Sequence();

            // Starts from a faint 0.1 alpha rather than fully transparent, then fades to full over
            // 0.3 seconds.
            _canvasGroup.alpha = 0.1f;

            sq.Append(_canvasGroup.DOFade(1f, 0.3f));

            // The caller's callback and then the item animation run only after the fade has
            // finished.
            sq.AppendCallback(() => onComplete());
            sq.AppendCallback(PlayItemsShowAnimation);

            PlayShowSound();
        }

        public override void Hide(Action onComplete)
        {
            var sq = DOTween.Sequence();

            sq.Insert(0f, _canvasGroup.DOFade(0f, 0.2f));

            sq.OnComplete(() => onComplete());

            PlayHideSound();
        }

        /// <summary>
        /// Gives each visible item a delay 0.1 seconds longer than the one before, so the first
        /// active view starts at once and the third after 0.2 seconds. Views in an inactive layout
        /// are skipped and use no step, so after "show more" only the full-layout items stagger.
        /// </summary>
        private void PlayItemsShowAnimation ()
        {
            var delay = 0f;
            var delayStep = 0.1f;
            
            foreach (var productView in _productViews)
            {
                if (productView.gameObject.activeInHierarchy)
                {
                    productView.Show(delay);
                    delay += delayStep;
                }
            }
        }

        private void InitShortViewItems ()
        {
            // At most three currency packs and two kits appear in the short layout.
            var currencyItemsCount = 3;
            var kitItemsCount = 2;
            
            // Currency packs and kits are filtered separately but share one flags array: the
            // currency flags first, then the kit flags.
            var currencyItems = _products.Where(product => product.ProductType == StoreProductType.Currency).ToArray();
            var kitItems = _products.Where(product => product.ProductType == StoreProductType.Kit).ToArray();

            // Sized for both lists; with no products at all nothing short is built, not even the
            // "show more" item.
            var purchasedFlags = new bool[currencyItems.Length + kitItems.Length];

            if (purchasedFlags.Length == 0)
                return;

            // A flag is set if the item it stands for was bought.
            for (var i = 0; i < currencyItems.Length; i++)
                purchasedFlags[i] |= (Array.IndexOf(_purchasedProducts, currencyItems[i].ID) >= 0);
            
            for (var i = 0; i < kitItems.Length; i++)
                purchasedFlags[currencyItems.Length + i] |= (Array.IndexOf(_purchasedProducts, kitItems[i].ID) >= 0);

            // An item passes if it was not bought or is among the last three, so at least min(3,
            // count) items pass. For example, with five packs and the first two bought, indices 2,
            // 3 and 4 are kept; if only index 3 was bought, indices 0, 1 and 2 come first and are
            // kept.
            var preparedCurrencyItems = currencyItems
                .Where((item, index) => !purchasedFlags[index] || index >= currencyItems.Length - currencyItemsCount)
                .Take(currencyItemsCount);

            // Kits follow the same rule with the last two as fallback, reading their flags after
            // the currency ones.
            var preparedKitItems = kitItems
                .Where((item, index) => !purchasedFlags[currencyItems.Length + index] || index >= kitItems.Length - kitItemsCount)
                .Take(kitItemsCount);

            // Kits are created before currency packs, so they get the earlier animation delays;
            // each goes to its own short container by type.
            foreach (var product in preparedKitItems.Concat(preparedCurrencyItems))
                CreateItemViewForShort(product);
            
            // create "show more" item
            {
                // The "show more" tile goes after the packs in the short currency container and is
                // the last view to animate.
                var item = Instantiate(_showMoreItemPrefab, _hardCurItemsViewSmall.transform);

                item.Initialize();

                item.ButtonClicked += ShowMoreItems;

                _productViews.Add(item);
            }
        }

        /// <summary>
        /// Scrolls the full list back to its left edge before replaying the stagger over the
        /// now-active full-layout items.
        /// </summary>
        private void ShowMoreItems ()
        {
            _shortView.SetActive(false);
            _fullView.SetActive(true);

            _fullViewScrollRect.horizontalNormalizedPosition = 0f;

            PlayItemsShowAnimation();
        }

        private void CreateItemViewForShort (StoreProduct product)
        {
            var container = product.ProductType == StoreProductType.Currency ? _hardCurItemsViewSmall : _packItemsViewSmall;

            CreateItemView(product, container);
        }
        
        private void CreateItemViewForFull (StoreProduct product)
        {
            var container = product.ProductType == StoreProductType.Currency ? _hardCurItemsViewFull : _packItemsViewFull;

            CreateItemView(product, container);
        }

        /// <summary>
        /// Currency products use the hard-currency prefab and every other type uses the pack
        /// prefab; the lambda captures product, so each button reports its own ID.
        /// </summary>
        private void CreateItemView (StoreProduct product, GameObject container)
        {
            var prefab = product.ProductType == StoreProductType.Currency ? _hardCurItemPrefab : _packItemPrefab;

            var item = Instantiate(prefab, container.transform);
                
            item.Initialize(product);
                
            item.BuyButtonClicked += () => PurchaseRequested(product.ID);

            _productViews.Add(item);
        }
    }
}
