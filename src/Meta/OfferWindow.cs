/*
 * Builds a purchase offer window from its options. It shows the currency amount, the new and old
 * prices, the discount, and a reward area holding an infinite lives duration and a booster. When
 * only one of the two rewards is present, the other view is hidden and the one left is moved to a
 * fixed position. A press on the buy button is raised as BuyButtonClicked.
 */
using System;
using System.Linq;
using UnityEngine;
using ObroMex;
using ObroMex.Match3;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class OfferWindowOptions : WindowOptions
    {
        public int HardCurrency { get; set; }
        public float Price { get; set; }
        public float OldPrice { get; set; }
        public int Sale { get; set; }
        public int InfinityLiveTime { get; set; }
        public BoosterType[] Boosters { get; set; }
    }

    public class OfferWindow : Window
    {
        public event Action BuyButtonClicked = delegate { };

        [SerializeField] private Button _buyButton;
        [SerializeField] private Text _hardCurLabel;
        [SerializeField] private Text _newPriceLabel;
        [SerializeField] private Text _oldPriceLabel;
        [SerializeField] private GameObject _awards;
        [SerializeField] private GameObject _liveView;
        [SerializeField] private OfferWindowBoosterView _boosterView;
        [SerializeField] private Text _infinityTimeLabel;
        [SerializeField] private Text _saleLabel;

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            var offerWindowOptions = (OfferWindowOptions)options;

            _hardCurLabel.text = offerWindowOptions.HardCurrency.ToString();
            // The price is formatted with the default float ToString and a fixed USD suffix, so
            // 4.99 becomes "4.99 USD".
            _newPriceLabel.text = $"{offerWindowOptions.Price} USD";
            _oldPriceLabel.text = $"{offerWindowOptions.OldPrice} USD";
            _saleLabel.text = $"-{offerWindowOptions.Sale}%";

            // The whole reward area is hidden only when there are no infinite lives and no
            // boosters.
            if (offerWindowOptions.InfinityLiveTime == 0 && (offerWindowOptions.Boosters == null || offerWindowOptions.Boosters.Length == 0))
            {
                _awards.SetActive(false);
            }
            else
            {
                if (offerWindowOptions.InfinityLiveTime == 0)
                {
                    _liveView.SetActive(false);
                    // With no lives to show, the booster view moves to (110, 50) to take the free
                    // position.
                    _boosterView.transform.localPosition = new Vector2(110, 50);
                }
                else
                {
                    _infinityTimeLabel.text = GetLivesDuration(offerWindowOptions.InfinityLiveTime);
                }

                if (offerWindowOptions.Boosters == null || offerWindowOptions.Boosters.Length == 0)
                {
                    _boosterView.gameObject.SetActive(false);
                    _liveView.transform.localPosition = new Vector2(110, 50);
                }
                else
                {
                    // Boosters are grouped by type in the order each type first appears, but only
                    // the first group is displayed. For example, [A, A, B] shows A with a count of
                    // 2.
                    var boosters =
                        offerWindowOptions.Boosters
                            .GroupBy(type => type)
                            .Select(group => new {Type = group.Key, Count = group.Count()})
                            .ToArray();

                    if (boosters.Length == 0)
                    {
                        _boosterView.gameObject.SetActive(false);
                        _liveView.transform.localPosition = new Vector2(110, 50);
                    }

                    _boosterView.Initialize(boosters[0].Type, boosters[0].Count);
                }
            }

            _buyButton.onClick.AddListener(() => { BuyButtonClicked(); });
        }

        /// <summary>
        /// The unit is picked by size and the value is rounded up. 45 gives "45 sec.", 90 gives 2
        /// min, 3601 gives 2 h, and 86400 or more is shown in days, so 86400 gives 1 d.
        /// </summary>
        private string GetLivesDuration(int time)
        {
            if (time < 60)
            {
                return T.GetString("{0} sec.", time);
            }

            if (time < 60 * 60)
            {
                var minutes = (int)Mathf.Ceil(time / 60f);
                return T.GetString("{0} min.", minutes);
            }

            if (time < 24 * 60 * 60)
            {
                var hours = (int)Mathf.Ceil(time / 60f / 60f);
                return T.GetString("{0} h.", hours);
            }
            else
            {
                var days = (int)Mathf.Ceil(time / 60f / 60f / 24f);
                return T.GetString("{0} d.", days);
            }
        }
    }
}
