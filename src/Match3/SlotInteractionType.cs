namespace ObroMex.Match3
{
    /// <summary>
    /// The kinds of pointer input the field view reports for a cell.
    /// </summary>
    public enum SlotInteractionType
    {
        PointerDown,
        PointerUp,
        Swipe
    }
}
