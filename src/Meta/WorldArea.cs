namespace ObroMex.Meta
{
    /// <summary>
    /// The world's areas that WorldView keeps a collider for.
    /// </summary>
    public enum WorldArea
    {
        Access,
        Unscale
    }
}
