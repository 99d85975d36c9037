namespace ObroMex.Meta
{
    /// <summary>
    /// Parsed by name from the Type strings of Config/MetaGame's decorations; Object is the store's
    /// first tab.
    /// </summary>
    public enum DecorationType
    {
        Object
    }
}
