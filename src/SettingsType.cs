namespace ObroMex
{
    /// <summary>
    /// DevTool's tabs, in the order of its MainMenuItems toolbar.
    /// </summary>
    public enum SettingsType
    {
        Common,
        Player,
        Lobby,
        Game,
        Windows
    }
}
