// Stands in for spine-unity's WaitForSpineAnimationComplete (Spine.Unity): a coroutine wait for a track entry's Complete.
namespace Spine.Unity
{
    using System.Collections;

    public class WaitForSpineAnimationComplete : IEnumerator
    {
        private bool _wasFired;

        public WaitForSpineAnimationComplete(Spine.TrackEntry trackEntry)
        {
            // Unlike in spine-unity, a completion that happened before this wait was made already
            // counts.
            _wasFired = trackEntry.Completions > 0;
            trackEntry.Complete += HandleComplete;
        }

        private void HandleComplete(Spine.TrackEntry trackEntry)
        {
            _wasFired = true;
        }

        bool IEnumerator.MoveNext()
        {
            if (_wasFired)
            {
                _wasFired = false;
                return false;
            }
            return true;
        }

        void IEnumerator.Reset()
        {
            _wasFired = false;
        }

        object IEnumerator.Current => null;
    }
}
