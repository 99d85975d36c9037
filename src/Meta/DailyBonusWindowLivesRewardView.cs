/*
 * Shows how long an infinite-lives reward lasts, formatted as a short localized duration, and sets
 * Initialized so later lives rewards use a clone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class DailyBonusWindowLivesRewardView : View
    {
        [SerializeField]
        private Text _timeLabel;
        
        public bool Initialized { get; set; }
        
        public void Initialize(int time) {
            _timeLabel.text = GetLivesDuration(time);

            Initialized = true;
        }

        /// <summary>
        /// Chooses the largest unit that is still smaller than the next threshold and rounds the
        /// count up. For example, 59 gives "59 sec.", 61 gives 2 min., 3601 gives 2 h., 86400 gives
        /// 1 d. and 90000 gives 2 d.
        /// </summary>
        private string GetLivesDuration(int time)
        {
            if (time < 60)
            {
                return T.GetString("{0} sec.", time);
            }
            if (time < 3600)
            {
                var min = (int)Mathf.Ceil(time / 60f);
                return T.GetString("{0} min.", min);
            }
            if (time < 24 * 3600)
            {
                var h = (int)Mathf.Ceil(time / 3600f);
                return T.GetString("{0} h.", h);
            }
            var d = (int)Mathf.Ceil(time / (24f * 3600f));
            return T.GetString("{0} d.", d);
        }
    }
}
