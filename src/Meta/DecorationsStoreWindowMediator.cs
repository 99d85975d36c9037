/*
 * Connects the decoration store window to the player and game data. It works out the experience
 * reward and the stored copy count for each prototype, passes them to the view, and turns the
 * view's acquire and viewed events into signals.
 */
using System.Linq;
using Zenject;

namespace ObroMex.Meta
{
    public class DecorationsStoreWindowMediator : Mediator<DecorationsStoreWindow>
    {
        [Inject]
        private Player _player;
        [Inject]
        private MetaGame _metaGame;
        [Inject]
        private AcquireDecorationSignal _acquireDecorationSignal;
        [Inject]
        private DecorationViewedSignal _decorationViewedSignal;

        public override void OnRegister()
        {
            View.AcquireDecorationButtonClicked += OnAcquireDecorationButtonClicked;
            View.DecorationViewed += _decorationViewedSignal.Fire;

            // Both dictionaries are keyed by prototype instance, and ToDictionary throws if the
            // same key appears twice. The stored count is the number of times the id occurs in the
            // player's archived list, so an archive of [3, 3, 5] gives prototype 3 a count of 2.
            var decorationPrototypes = _metaGame.DecorationPrototypes.ToArray();

            var experience = decorationPrototypes.ToDictionary(decoration => decoration, decoration => _metaGame.ConvertPriceToExperience(decoration.Price));
            var archivedItemsCount = decorationPrototypes.ToDictionary(decoration => decoration, decoration => _player.ArchivedDecorations.Where(id => decoration.Id == id).Count());

            View.InitializeByMediator(decorationPrototypes, experience, archivedItemsCount, _player.Level);
        }

        public override void OnRemove()
        {
        }

        /// <summary>
        /// The window closes before the acquire signal fires.
        /// </summary>
        private void OnAcquireDecorationButtonClicked(int decorationId)
        {
            View.Close();
            _acquireDecorationSignal.Fire(decorationId);
        }
    }
}
