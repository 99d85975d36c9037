/*
 * Tutorial step for the accruing bonus that always reports it should be shown and only yields once
 * before ending.
 */
using System.Collections;

namespace ObroMex.Match3
{
    public class AccruingBonusTutorialController : ITutorialController<GameTutorialView>
    {
        public IEnumerator Execute(GameTutorialView view)
        {
            yield return null;
        }

        public bool ShouldBeShown()
        {
            return true;
        }
    }
}
