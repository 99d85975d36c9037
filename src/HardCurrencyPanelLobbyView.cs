/*
 * Shows the player's hard-currency count in the lobby with a counter that either jumps to a value
 * or counts toward it, plays a throttled sound on each label update, and raises AddButtonClicked
 * when the add button is pressed. Initialize must run once before any update so that the sound
 * handler and the button listener are attached. CollectBonus moves a fly view beside the panel and
 * flies it to the currency icon, and HideAllBonuses disposes any such views still under that same
 * parent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex
{
    public class HardCurrencyPanelLobbyView : View
    {
        private const string ChangeSoundId = "crys_currency_flow";

        [Inject] IAudioPlayer _audioPlayer;

        [SerializeField] GradualCounterLabel _hardCurrencyLabel;
        
        [SerializeField] Button _addButtonView;
        [SerializeField] Image _currencyIcon;
        
        /// <summary>
        /// Static, so every panel instance shares one throttle; Play runs only when Signal returns
        /// true, which keeps rapid label updates from stacking the sound.
        /// </summary>
        static TimeLock _changeSoundLock = new TimeLock(0.15f);

        public event Action AddButtonClicked = () => { };

        public void Initialize(int hardCurrency)
        {
            _hardCurrencyLabel.Value = hardCurrency;
            _hardCurrencyLabel.LabelUpdated += PlayChangeSound;
            // Invoke is bound to the event's delegate as it stands at this moment, so handlers
            // added to AddButtonClicked after Initialize are never called by the button.
            _addButtonView.onClick.AddListener(AddButtonClicked.Invoke);
        }

        void PlayChangeSound()
        {
            if (_changeSoundLock.Signal())
                _audioPlayer.Play(ChangeSoundId);
        }

        public void UpdateHardCurrency(int hardCurrency, bool force = false)
        {
            // force sets the value at once; otherwise the label counts toward the new value.
            if (force)
                _hardCurrencyLabel.Value = hardCurrency;
            else
                _hardCurrencyLabel.UpdateGradually(hardCurrency);
        }
        
        public void CollectBonus(BaseFlyBonusView view, Action onComplete)
        {
            // Putting the view under the panel's parent is what lets HideAllBonuses find it later.
            view.transform.SetParent(transform.parent);
            view.StartFly(_currencyIcon.transform, Vector3.zero, onComplete);
        }
        
        /// <summary>
        /// Disposes every fly view that is still beside this panel, under its parent.
        /// </summary>
        public void HideAllBonuses()
        {
            foreach (Transform item in transform.parent)
            {
                var flyView = item.GetComponent<BaseFlyBonusView>();
                if (flyView == null)
                {
                    continue;
                }
                
                flyView.Dispose();
            }
        }

    }
}
