/*
 * Declares the contract for a board element: uid and slot, removal, matching, falling and moving,
 * catching, cloning, and a NextState step.
 */
namespace ObroMex.Match3 {
    public interface IElement : INode
    {
        int  Uid  { get; }
        Slot Slot { get; set;  }
        
        bool IsBooster { get; }
        bool NotBusy   { get; }
        
        void Dispose();
        
        //Remove
        bool Removable { get; }
        bool Removed   { get; }
        bool RemoveOnRemoveNear { get; }
        /// <summary>
        /// Whether removal is allowed depends on the RemoveElementOptions passed in, not only on
        /// the Removable flag.
        /// </summary>
        bool CanBeRemoved(RemoveElementOptions options);
        void Remove();

        //Match
        bool Matching { get; }
        bool CanBeMatched();
        bool IsReact(IElement element);
        bool IsMatch(IElement element);
        
        bool Explosive  { get; }
        
        //Falling
        bool Falling     { get; }
        bool Moving      { get; }
        bool FallBlocking { get; }
        bool CanMove();
        void Move();

        bool MovingNow       { get; }
        void NotifyMoveCompleted();
        
        //Catchable
        bool Catched   { get; }
        void Catch  ();
        void Release();
        
        IElement Clone();
        /// <summary>
        /// Returns an IElement, so a change of state can yield a different element object from the
        /// one it was called on.
        /// </summary>
        IElement NextState();
    }
}
