/*
 * Base tooltip whose preinitialize, show and hide hooks do nothing until a subclass overrides
 * them.
 */
namespace ObroMex
{
    public abstract class BaseTooltip : View
    {
        public virtual void Preinitialize()
        {
        }
        
        public virtual void Show()
        {
        }

        public virtual void Hide()
        {
        }
    }
}
