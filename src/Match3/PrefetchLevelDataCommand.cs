/*
 * Loads a level's data ahead of play, but only if the player has enough health. The load uses the
 * player's cohort and chain. A null result fires the fetching-error signal; otherwise the fetched
 * signal carries the data.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class PrefetchLevelDataCommand : ICommand<int>
    {
        [Inject] private Player _player = default;
        [Inject] private ILevelDataManager _levelDataManager = default;
        [Inject] private PlayerHealthLackSignal _playerHealthLackSignal = default;
        [Inject] private LevelFetchedSignal _levelFetchedSignal = default;
        [Inject] private LevelFetchingErrorSignal _levelFetchingErrorSignal = default;

        /// <summary>
        /// This is async void, so the caller cannot await it and continues before the signals fire.
        /// </summary>
        public async void Execute(int level)
        {
            // Any health below 1.0, such as 0.5, fires the health-lack signal instead, and no load
            // is attempted.
            if (_player.Health < 1.0f)
            {
                _playerHealthLackSignal.Fire();
                return;
            }

            var levelData = await _levelDataManager.LoadLevelDataCachedAsync(level, _player.Cohort, _player.Chain);
            if (levelData == null)
            {
                _levelFetchingErrorSignal.Fire();
                return;
            }

            _levelFetchedSignal.Fire(levelData);
        }
    }
}
