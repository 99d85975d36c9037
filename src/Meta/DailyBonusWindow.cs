/*
 * Runs a daily bonus pick in which nine baskets are shown and the player chooses one. When a
 * basket is clicked, the window stores its index, raises BasketClicked and locks every basket, so
 * only the first pick counts. ShowDailyBonus later receives the reward that was won and builds a
 * view for each reward in _dailyBonuses.Rewards. The won view goes into _dailyRewardView, and the
 * others go into clones of _otherRewardView. The chosen basket then reveals the won view, and each
 * other basket draws a random leftover. Initialize must run before Show and ShowDailyBonus,
 * because it caches the CanvasGroup and the bonus list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObroMex.Match3;
using UnityEngine.UI;
using UnityEngine.U2D;
using DG.Tweening;

namespace ObroMex.Meta
{
    public class DailyBonusWindow : BaseWindow
    {
        public event Action BasketClicked;
    
        [SerializeField]
        private DailyBonusWindowBasketView[] _baskets;
        [SerializeField]
        private Image _caption;
        [SerializeField]
        private DailyBonusWindowBoosterRewardView _boosterReward;
        [SerializeField]
        private DailyBonusWindowLivesRewardView _livesReward;
        [SerializeField]
        private DailyBonusWindowCurrencyRewardView _currencyReward;
        [SerializeField]
        private GameObject _dailyRewardView;
        [SerializeField]
        private GameObject _otherRewardView;

        [Header("Captions")]
        [SerializeField]
        private Sprite _ruCaption;
        [SerializeField]
        private Sprite _enCaption;

        private CanvasGroup _canvasGroup;
        private int _basketId;
        private DailyBonus _dailyBonuses;
        
        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);
            _canvasGroup = GetComponent<CanvasGroup>();
            _caption.sprite = _enCaption;
            _caption.SetNativeSize();

            // The loop count is fixed at 9, so _baskets needs at least nine entries. Each basket
            // receives its array index as its id, and OnBasketClick gets that id back.
            for (var i = 0; i < 9; i++)
            {
                var basket = _baskets[i];
                basket.Initialize(i);
                basket.BasketClicked += OnBasketClick;
            }

            // The cast throws InvalidCastException unless the caller passes
            // DailyBonusWindowOptions.
            var dailyBonusWindowOptions = (DailyBonusWindowOptions)options;
            _dailyBonuses = dailyBonusWindowOptions.DailyBonuses;
        }

        public override void Show(Action onComplete)
        {
            foreach (var basket in _baskets)
            {
                basket.Spawn();
            }

            // The window starts almost transparent and fades to full opacity over 0.1s; the
            // sequence's OnComplete then calls onComplete.
            _canvasGroup.alpha = 0.1f;

            var seq = DOTween.Sequence();
            seq.Insert(0f, _canvasGroup.DOFade(1f, 0.1f));
            seq.OnComplete(() => onComplete());

            PlayShowSound();
        }

        public override void Hide(Action onComplete)
        {
            var seq = DOTween.Sequence();
            seq.Insert(0f, _canvasGroup.DOFade(0f, 0.2f));
            seq.OnComplete(() => onComplete());

            PlayHideSound();
        }
        
        /// <summary>
        /// _basketId is kept so that ShowDailyBonus hands the won reward to this basket.
        /// </summary>
        private void OnBasketClick(int id)
        {
            _basketId = id;
            BasketClicked();
            foreach (var basket in _baskets)
            {
                basket.Lock();
            }
        }

        public void ShowDailyBonus(DailyBonus.Reward bonus)
        {
            // Holds one wrapper per reward that was not won, and the basket loop draws from it
            // without replacement. It needs at least _baskets.Length - 1 entries; for example,
            // nine rewards with one match give eight wrappers for eight baskets.
            List<GameObject> objectsPool = new List<GameObject>();
            foreach (var reward in _dailyBonuses.Rewards)
            {
                var rewardView = GetRewardView(reward);
                if (reward == bonus)
                {
                    rewardView.transform.SetParent(_dailyRewardView.transform);
                    rewardView.transform.localPosition = new Vector2(0f, 0f);
                }
                else
                {
                    // Each losing reward gets its own clone of the _otherRewardView template,
                    // created under the template's parent.
                    var parent = Instantiate(_otherRewardView, _otherRewardView.transform.parent.transform);
                    rewardView.transform.SetParent(parent.transform);
                    rewardView.transform.localPosition = new Vector2(0f, 0f);
                    objectsPool.Add(parent);
                }
            }

            for (int i = 0; i < _baskets.Length; i++)
            {
                if (i == _basketId)
                {
                    _baskets[i].ShowReward(_dailyRewardView);
                }
                else
                {
                    // The int overload of Random.Range excludes the maximum, so index is always a
                    // valid position. RemoveAt stops the same wrapper from going to two baskets.
                    int index = UnityEngine.Random.Range(0, objectsPool.Count);
                    _baskets[i].ShowOtherReward(objectsPool[index]);
                    objectsPool.RemoveAt(index);
                }
            }
        }
        
        /// <summary>
        /// Clears "Spawned" on the shared container's Animator before returning the container, so
        /// the view leaves its spawned state before anything else takes it.
        /// </summary>
        public GameObject GetDailyRewardView()
        {
            var animator = _dailyRewardView.GetComponent<Animator>();
            if (animator)
            {
                animator.SetBool("Spawned", false);
            }
            return _dailyRewardView;
        }
        
        /// <summary>
        /// Checks the reward fields in a fixed order: hard currency, soft currency, infinite lives,
        /// then booster. The first one that is set decides the view. The serialized template is
        /// filled on first use; once it is Initialized, later rewards of that kind get a clone
        /// under the same parent. Returns null when no field is set.
        /// </summary>
        private View GetRewardView(DailyBonus.Reward reward)
        {
            if (reward.HardCurrency > 0)
            {
                var rewardView = _currencyReward.Initialized ? Instantiate(_currencyReward, _currencyReward.transform.parent.transform) : _currencyReward;
                rewardView.Initialize(true, reward.HardCurrency);
                return rewardView;
            }
            if (reward.SoftCurrency > 0)
            {
                var rewardView = _currencyReward.Initialized ? Instantiate(_currencyReward, _currencyReward.transform.parent.transform) : _currencyReward;
                rewardView.Initialize(false, reward.SoftCurrency);
                return rewardView;
            }
            if (reward.InfinityLives > 0)
            {
                var rewardView = _livesReward.Initialized ? Instantiate(_livesReward, _livesReward.transform.parent.transform) : _livesReward;
                rewardView.Initialize(reward.InfinityLives);
                return rewardView;
            }
            if (reward.BoosterType != null)
            {
                var rewardView = _boosterReward.Initialized ? Instantiate(_boosterReward, _boosterReward.transform.parent.transform) : _boosterReward;
                rewardView.Initialize(reward.BoosterType.Value);
                return rewardView;
            }
            return null;
        }
    }
}
