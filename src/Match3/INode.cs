namespace ObroMex.Match3
{
    /// <summary>
    /// Anything that occupies a slot and can be removed: an element or a floor. Tasks and removal
    /// signals take it and look at the concrete type.
    /// </summary>
    public interface INode
    {
    }
}
