/*
 * Declares a floor piece: uid, slot, busy flag, removal and NextState, without matching, moving or
 * catching.
 */
namespace ObroMex.Match3 {
    public interface IFloor : INode
    {
        int  Uid  { get; }
        Slot Slot { get; set;  }
        
        bool NotBusy   { get; }
        
        void Dispose();
        
        //Remove
        bool Removable { get; }
        bool Removed   { get; }
        bool RemoveOnRemoveOver { get; }
        
        bool CanBeRemoved(RemoveElementOptions options);
        void Remove();
        
        IFloor NextState();
    }
}
