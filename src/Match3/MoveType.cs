namespace ObroMex.Match3
{
    /// <summary>
    /// Toggle fires an explosive element in place; Swap exchanges two neighbouring slots.
    /// </summary>
    public enum MoveType
    {
        Toggle,
        Swap
    }
}
