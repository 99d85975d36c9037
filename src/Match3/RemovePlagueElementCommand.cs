/*
 * Removing a plague element first clears any pending plague-spread request, then performs the
 * normal removal.
 */
namespace ObroMex.Match3
{
    public class RemovePlagueElementCommand : RemoveElementCommand
    {
        protected override void InternalExecute(IElement element, RemoveElementOptions options)
        {
            Game.PlagueSpreadRequested = false;
            base.InternalExecute(element, options);
        }
    }
}
