using System.Threading.Tasks;

namespace ObroMex.Match3
{
    public interface ILevelDataManager
    {
        /// <summary>
        /// Null when the level is found nowhere. Without a source, downloaded levels are tried
        /// before the built-in ones.
        /// </summary>
        Task<Level> LoadLevelDataCachedAsync(int level, int cohort, string chain, LevelDataSource source = LevelDataSource.Any);

        Task<bool> SyncLevelsWithRemoteAsync(string chain);
    }
}
