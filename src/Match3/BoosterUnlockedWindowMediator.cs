/*
 * Mediator for BoosterUnlockedWindow that adds nothing to the generic Mediator base.
 */
namespace ObroMex.Match3
{
    public class BoosterUnlockedWindowMediator : Mediator<BoosterUnlockedWindow>
    {
    }
}
