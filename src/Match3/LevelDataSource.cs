namespace ObroMex.Match3
{
    /// <summary>
    /// Where level files are read from. Any tries the device storage (downloaded levels) first,
    /// then the built-in StreamingAssets.
    /// </summary>
    public enum LevelDataSource
    {
        Any,
        DeviceLevelsStorage,
        BuiltInLevelsStorage
    }
}
