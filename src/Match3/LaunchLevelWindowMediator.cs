/*
 * Feeds the launch window from the player's data and turns the window's events into signals. On
 * registration it reads each start booster's count and availability. It preselects available
 * boosters never shown before and stores those "viewed" flags in PlayerPrefs. It listens for
 * booster updates until removal. Starting fires SwitchToGameSignal with the chosen boosters, and a
 * purchase request pushes the buy window.
 */
using System.Collections.Generic;
using Zenject;

namespace ObroMex.Match3
{
    public class LaunchLevelWindowMediator : Mediator<LaunchLevelWindow>
    {
        /// <summary>
        /// Stores one flag per booster, in the order of the type array below.
        /// </summary>
        private const string PlayerPrefsKey = "viewed_startup_boosters";

        [Inject]
        private Player _player;

        [Inject]
        private SwitchToGameSignal _switchToGameSignal;

        /// <summary>
        /// Optional: without it, rejecting only closes the window.
        /// </summary>
        [Inject(Optional = true)]
        private SwitchToLobbySignal _switchToLobbySignal;

        [Inject]
        private PushWindowSignal _pushWindowSignal;

        [Inject]
        private PlayerBoostersUpdateSignal _playerBoostersUpdateSignal;

        public override void OnRegister()
        {
            _playerBoostersUpdateSignal.Listen(OnPlayerBoostersUpdate);
            View.StartGameRequested += OnStartLevel;
            View.RejectButtonClicked += OnReject;
            View.BoosterPurchaseRequested += OnBoosterPurchaseRequested;

            var boosterTypes = new[] {BoosterType.StartWithBombs, BoosterType.StartWithSun, BoosterType.StartWithSunAndBombs};
            var boostersAmounts = new Dictionary<BoosterType, int>();
            var availableBoosters = new List<BoosterType>();
            var preselectedBoosters = new List<BoosterType>();

            // The flags default to false, with one per booster type.
            var viewedBoosters = PlayerPrefsX.GetBoolArray(PlayerPrefsKey, false, boosterTypes.Length);
            
            for (var i = 0; i < boosterTypes.Length; ++i)
            {
                var boosterType = boosterTypes[i];
                boostersAmounts[boosterType] = _player.GetBoostersAmount(boosterType);
                if (_player.BoosterIsAvailable(boosterType))
                {
                    availableBoosters.Add(boosterType);
                    // Only the first sighting of an available booster preselects it. For example,
                    // with bombs available and unseen and sun locked, bombs is preselected and the
                    // flags become [true, false, false], so it is not preselected again.
                    if (!viewedBoosters[i])
                    {
                        preselectedBoosters.Add(boosterType);
                        viewedBoosters[i] = true;
                    }
                }
            }

            // Flags are written back before the view is initialized, whether or not anything
            // changed.
            PlayerPrefsX.SetBoolArray(PlayerPrefsKey, viewedBoosters);
            View.InitializeByMediator(boostersAmounts, availableBoosters.ToArray(), preselectedBoosters.ToArray());
        }

        public override void OnRemove()
        {
            _playerBoostersUpdateSignal.Unlisten(OnPlayerBoostersUpdate);

            View.StartGameRequested -= OnStartLevel;
            View.RejectButtonClicked -= OnReject;
            View.BoosterPurchaseRequested -= OnBoosterPurchaseRequested;
        }

        private void OnPlayerBoostersUpdate(BoosterType boosterType, int amount)
        {
            View.UpdateBoostersAmount(boosterType, amount);
        }
        
        /// <summary>
        /// The window closes before the game switch, and the level comes from the options the
        /// window was opened with.
        /// </summary>
        private void OnStartLevel(BoosterType[] boosters)
        {
            View.Close();
            var viewOptions = (LaunchLevelWindowOptions) View.Options;
            _switchToGameSignal.Fire(new StartGameOptions(viewOptions.LevelData, boosters));
        }

        private void OnReject()
        {
            View.Close();
            if (_switchToLobbySignal == null)
            {
                return;
            }
            _switchToLobbySignal.Fire(new GameResult());
        }

        /// <summary>
        /// Pushes the buy window for the booster type whose button was pressed.
        /// </summary>
        private void OnBoosterPurchaseRequested(BoosterType boosterType)
        {
            _pushWindowSignal.Fire(typeof(BuyBoosterWindow), new BuyBoosterWindowOptions {Type = boosterType});
        }
    }
}
