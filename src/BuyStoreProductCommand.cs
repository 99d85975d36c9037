/*
 * Runs a store purchase through IPurchaseManager and grants the product's reward when the manager
 * reports success. Execute only starts the purchase, and all granting happens in OnSuccess, which
 * receives the StoreProduct. OnSuccess increments a per-product purchase counter in PlayerPrefs.
 * It then credits hard currency, soft currency and each booster in turn, firing the matching
 * update signal and queuing a Clicker transaction for each part. Last, it queues one payment
 * event, logs the purchase to Facebook when that SDK is ready, and saves the profile.
 */
using System;
using UnityEngine;
using ObroMex.Clicker;
using Zenject;
using Facebook.Unity;

namespace ObroMex
{
    /// <summary>
    /// Покупка продукта в магазине.
    /// </summary>
    public class BuyStoreProductCommand : ICommand<string>
    {
        /// <summary>
        /// Ключ для сохранения счетчика покупок. В ключе должна присутствовать переменная {0},
        /// которая будет заменена на идентификатор продукта.
        /// </summary>
        private const string PlayerPrefsKey = "purchased_item_{0}";

        [Inject]
        private Player _player;

        [Inject]
        private ClickerEvents _clicker;

        [Inject]
        private IPurchaseManager _purchaseManager;

        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;

        [Inject]
        private SoftCurrencyUpdateSignal _softCurrencyUpdateSignal;

        [Inject]
        private HardCurrencyUpdateSignal _hardCurrencyUpdateSignal;

        [Inject]
        private PlayerBoostersUpdateSignal _playerBoostersUpdateSignal;

        public void Execute(string productId)
        {
            // The reward is granted only inside OnSuccess, whenever the manager calls it, so
            // nothing about the player changes in this line itself.
            _purchaseManager.Buy(productId, OnSuccess, OnFailure);
        }

        private void OnSuccess(StoreProduct product)
        {
            // Example: a product with ID gems_small gives the key purchased_item_gems_small; a
            // missing key reads as 0, so the first purchase stores 1.
            string key = string.Format(PlayerPrefsKey, product.ID);
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);

            TransactionEvent transactionEvent;

            // Each currency part is granted only when positive, so a zero amount adds nothing and
            // queues no transaction.
            if (product.Reward.HardCurrency > 0)
            {
                _player.AccrueHardCurrency(product.Reward.HardCurrency);
                // The signal carries the balance read after accrual, so listeners see the new
                // total rather than the added amount.
                _hardCurrencyUpdateSignal.Fire(_player.HardCurrency);

                transactionEvent = new TransactionEvent();
                transactionEvent.LevelId = _player.Level;
                transactionEvent.Cohort = _player.Cohort;
                transactionEvent.Debit = Constants.DebitSource; // Purchase
                transactionEvent.Type = Constants.TransactionTypeCrystall; // hard
                transactionEvent.Amount = product.Reward.HardCurrency;
                transactionEvent.Ref = Constants.TransactionRefBankBuy; // Shop
                transactionEvent.RefId = product.RefID;
                _clicker.PushEvent(transactionEvent);
            }

            if (product.Reward.SoftCurrency > 0)
            {
                _player.AccrueSoftCurrency(product.Reward.SoftCurrency);
                _softCurrencyUpdateSignal.Fire(_player.SoftCurrency);

                transactionEvent = new TransactionEvent();
                transactionEvent.LevelId = _player.Level;
                transactionEvent.Cohort = _player.Cohort;
                transactionEvent.Debit = Constants.DebitSource; // Purchase
                transactionEvent.Type = Constants.TransactionTypeCoin; // soft
                transactionEvent.Amount = product.Reward.SoftCurrency;
                transactionEvent.Ref = Constants.TransactionRefBankBuy; // Shop
                transactionEvent.RefId = product.RefID;
                _clicker.PushEvent(transactionEvent);
            }

            // Boosters may be null for products without boosters; each entry is handled
            // separately, so two entries of the same type give two accruals and two events.
            if (product.Reward.Boosters != null)
            {
                foreach (StoreProductReward.BoosterReward booster in product.Reward.Boosters)
                {
                    _player.AccrueBoosters(booster.BoosterType, booster.Amount);
                    // The signal carries the type's total read back from the player, not the
                    // amount just added.
                    _playerBoostersUpdateSignal.Fire(booster.BoosterType, _player.GetBoostersAmount(booster.BoosterType));

                    transactionEvent = new TransactionEvent();
                    transactionEvent.LevelId = _player.Level;
                    transactionEvent.Cohort = _player.Cohort;
                    transactionEvent.Debit = Constants.DebitSource; // Purchase
                    // The booster type is mapped to a Clicker transaction type, while the currency
                    // branches above use fixed type constants.
                    transactionEvent.Type = ClickerUtils.ConvertBoosterType(booster.BoosterType);
                    transactionEvent.Amount = booster.Amount;
                    transactionEvent.Ref = Constants.TransactionRefBankBuy; // Shop
                    transactionEvent.RefId = product.RefID;
                    _clicker.PushEvent(transactionEvent);
                }
            }

            // One payment event is queued per purchase whatever reward parts were granted; the
            // price goes as the string form of the store's localized price with its ISO currency
            // code.
            _clicker.PushEvent(new PaymentEvent
            {
                Cohort = _player.Cohort,
                Amount = product.Internal.metadata.localizedPrice.ToString(),
                Currency = product.Internal.metadata.isoCurrencyCode,
                Ref = Constants.PaymentRefDirect, // Buy
                RefId = product.RefID
            });

            if (FB.IsInitialized)
            {
                // FB.LogPurchase takes a float, so the localized price is converted with
                // Convert.ToSingle, and the product ID travels as an extra parameter.
                float localizedPrice = Convert.ToSingle(product.Internal.metadata.localizedPrice);
                string isoCurrencyCode = product.Internal.metadata.isoCurrencyCode;
                FB.LogPurchase(localizedPrice, isoCurrencyCode, new System.Collections.Generic.Dictionary<string, object>() { {"ProductId", product.ID } });
            }

            // Saving comes last so the stored profile includes every reward granted above.
            _savePlayerProfileSignal.Fire();
        }

        private void OnFailure(StoreProduct product)
        {

        }
    }
}
