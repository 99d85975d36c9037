/*
 * Works out which unlocked decorations count as new and shows their number on the store button.
 * Viewed decoration ids are kept in PlayerPrefs and extended as viewed signals arrive. A click
 * opens the store window with the new list.
 */
using Zenject;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ObroMex.Meta
{
    public class DecorationStoreButtonViewMediator : Mediator<DecorationStoreButtonView>
    {
        [Inject]
        private Player _player;

        [Inject]
        private MetaGame _metaGame;

        [Inject]
        private PushWindowSignal _pushWindowSignal;

        [Inject]
        private DecorationViewedSignal _decorationViewedSignal;

        private List<int> _viewedDecorations;

        private List<DecorationPrototype> _newDecorations;

        public override void OnRegister()
        {
            _decorationViewedSignal.Listen(OnDecorationViewed);

            View.StoreButtonClicked += OnStoreButtonClicked;

            // Ascending by access level then price, then reversed: highest level first, and within
            // a level the priciest first.
            var decorationPrototypes = _metaGame.DecorationPrototypes.OrderBy(item => item.AccessLevel).ThenBy(item => item.Price).Reverse().ToArray();

            _newDecorations = new List<DecorationPrototype>();

            _viewedDecorations = new List<int>();

            _viewedDecorations.AddRange(PlayerPrefsX.GetIntArray("viewed_decorations"));

            // At most 9 unlocked prototypes above access level 1 are considered, from the top of
            // that order. For example, with 12 eligible, the 3 lowest-ranked are never marked new.
            int count = 9;

            foreach (var prototype in decorationPrototypes)
            {
                if (prototype.AccessLevel <= _player.Level && (count > 0) && (prototype.AccessLevel > 1))
                {
                    --count;

                    if (_viewedDecorations.IndexOf(prototype.Id) < 0)
                    {
                        _newDecorations.Add(prototype);
                    }
                }
            }

            View.Initialize(_newDecorations.Count);
        }

        public override void OnRemove()
        {
            _decorationViewedSignal.Unlisten(OnDecorationViewed);
        }

        private void OnStoreButtonClicked()
        {
            _pushWindowSignal.Fire(typeof(DecorationsStoreWindow), new DecorationsStoreWindowOptions() { NewDecorations = _newDecorations });
        }

        /// <summary>
        /// Appends the id, even if it is already present, and saves the whole array. The badge
        /// shows the current size of _newDecorations, the list object also handed to the store
        /// window; this handler does not change it.
        /// </summary>
        private void OnDecorationViewed(int decorationId)
        {
            _viewedDecorations.Add(decorationId);

            View.UpdateNewCount(_newDecorations.Count);

            PlayerPrefsX.SetIntArray("viewed_decorations", _viewedDecorations.ToArray());
        }
    }
}
