/*
 * Sets up Clicker analytics and sends the first-run and login events. It registers the device
 * identifier and application version, then selects the release endpoint. Only on the first run on
 * this device, as tracked by a PlayerPrefs flag, it queues an install event plus opening-balance
 * transactions for soft currency, hard currency and every booster type. A login event is queued on
 * every run.
 */
using UnityEngine;
using Zenject;
using ObroMex.Clicker;
using System;

namespace ObroMex
{
    /// <summary>
    /// Инициализация коммуналки Clicker'а
    /// </summary>
    public class InitializeClickerCommand : ICommand
    {
        /// <summary>
        /// Ключ для сохранения признака что событие установки игры было отправлено.
        /// </summary>
        private const string PlayerPrefsKey = "install_event_sended";

        [Inject]
        private Player _player;

        [Inject]
        private ClickerEvents _clicker;

        public void Execute()
        {
            string deviceId = SystemInfo.deviceUniqueIdentifier;
            _clicker.RegisterApiData(Constants.Android, deviceId, Application.version);
            _clicker.RegisterEndPoint(Constants.Release);

            if (!PlayerPrefsX.GetBool(PlayerPrefsKey, false))
            {
                // The flag is set before the install events are queued, and once stored it keeps
                // this whole block from running on later launches.
                PlayerPrefsX.SetBool(PlayerPrefsKey, true);

                _clicker.PushEvent(new InstallEvent
                {
                    Cohort = _player.Cohort,
                    Source = "organic"
                });

                TransactionEvent transactionEvent;

                transactionEvent = new TransactionEvent();
                transactionEvent.LevelId = _player.Level;
                transactionEvent.Cohort = _player.Cohort;
                transactionEvent.Debit = Constants.DebitSource; // Install
                transactionEvent.Type = Constants.TransactionTypeCoin; // soft
                // Amounts come from Player fields, so the profile must already be loaded; for a
                // fresh profile PromoSoftCurrency holds the InitialSoftCurrency default set by
                // LoadPlayerProfileCommand.
                transactionEvent.Amount = _player.PromoSoftCurrency;
                transactionEvent.Ref = Constants.TransactionRefNewUser; // Install
                _clicker.PushEvent(transactionEvent);

                transactionEvent = new TransactionEvent();
                transactionEvent.LevelId = _player.Level;
                transactionEvent.Cohort = _player.Cohort;
                transactionEvent.Debit = Constants.DebitSource; // Install
                transactionEvent.Type = Constants.TransactionTypeCrystall; // hard
                transactionEvent.Amount = _player.PromoHardCurrency;
                transactionEvent.Ref = Constants.TransactionRefNewUser; // Install
                _clicker.PushEvent(transactionEvent);

                // Enum.GetValues walks every BoosterType value, so a type added to the enum also
                // gets an install transaction with no change here.
                foreach (BoosterType type in Enum.GetValues(typeof(BoosterType)))
                {
                    transactionEvent = new TransactionEvent();
                    transactionEvent.LevelId = _player.Level;
                    transactionEvent.Cohort = _player.Cohort;
                    transactionEvent.Debit = Constants.DebitSource; // Install
                    transactionEvent.Type = ClickerUtils.ConvertBoosterType(type);
                    transactionEvent.Amount = _player.GetBoostersAmount(type);
                    transactionEvent.Ref = Constants.TransactionRefNewUser; // Install
                    _clicker.PushEvent(transactionEvent);
                }
            }

            // The login event sits outside the first-run check, so it is queued on every
            // execution, and on the first run it follows the install events.
            _clicker.PushEvent(new LoginEvent
            {
                Cohort = _player.Cohort
            });
        }
    }
}
