// Stands in for spine-unity's WaitForSpineAnimationComplete (Spine.Unity): a coroutine wait for a track entry's Complete.
namespace Spine.Unity
{
    using System.Collections;

    public class WaitForSpineAnimationComplete : IEnumerator
    {
        private bool _wasFired;

        public WaitForSpineAnimationComplete(Spine.TrackEntry trackEntry, bool includeEndEvent = false)
        {
            if (trackEntry == null)
            {
                UnityEngine.Debug.LogError("TrackEntry was null. Coroutine will continue immediately.");
                _wasFired = true;
                return;
            }
            if (trackEntry.Completions > 0)
            {
                _wasFired = true;
            }
            trackEntry.Complete += HandleComplete;
            if (includeEndEvent)
            {
                trackEntry.End += HandleComplete;
            }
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

        object IEnumerator.Current
        {
            get { return null; }
        }
    }
}
