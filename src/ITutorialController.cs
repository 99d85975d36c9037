/*
 * Declares a tutorial step: a show check and an IEnumerator over view T.
 */
using System.Collections;

namespace ObroMex
{
    public interface ITutorialController<T>
    {
        bool ShouldBeShown();

        IEnumerator Execute(T view);
    }
}
