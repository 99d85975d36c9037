namespace GameModel
{
    /// <summary>
    /// Only named by a using alias in CompleteLevelWindow; nothing calls it.
    /// </summary>
    public static class Logger
    {
    }
}
