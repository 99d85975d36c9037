/*
 * Adds nothing to BaseDecorationView and uses its behaviour unchanged.
 */
namespace ObroMex.Meta
{
    public class StaticDecorationView : BaseDecorationView
    {

    }
}
