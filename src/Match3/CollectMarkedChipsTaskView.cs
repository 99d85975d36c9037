/*
 * Task view for marked-chip tasks with no fly-in effect: Collect reports completion at once.
 */
using System;

namespace ObroMex.Match3
{
    public class CollectMarkedChipsTaskView : BaseTaskView
    {
        public override void Collect(INode node, Action onComplete)
        {
            onComplete();
        }
    }
}
