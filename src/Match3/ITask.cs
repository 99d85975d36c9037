namespace ObroMex.Match3
{
    /// <summary>
    /// A level goal. Validate tells whether a removed node counts toward it; Setup may work out the
    /// required amount from the loaded field.
    /// </summary>
    public interface ITask
    {
        int CurrentAmount { get; }
        int RequiredAmount { get; }
        int RemainingAmount { get; }
        bool Completed { get; }

        void Increase();
        void Complete();
        bool Validate(INode element);
        void Setup(Game game);
    }
}
