namespace ObroMex.Meta
{
    /// <summary>
    /// One entry of the pet's queue. Type tells the queue which slot it goes to ("State" or
    /// "Speech").
    /// </summary>
    public interface IState
    {
        string Type { get; }

        void Enter(PetView pet);
        void Exit(PetView pet);
    }
}
