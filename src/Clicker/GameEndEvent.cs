/*
 * Level-completion event of type game_end that adds level id, time, cohort, conversion, A/B test
 * and boosters to the shared fields.
 */
using System.Collections.Generic;

namespace ObroMex.Clicker {
    public class GameEndEvent : Event {
        
        public int LevelId { get; set; }
        public int LevelTime { get; set; }
        public int Cohort { get; set; }
        public int Conversion { get; set; }
        public int AbTest { get; set; }
        public int[] Boosters { get; set; }

        public override string EventType { get { return "game_end"; } }

        /// <summary>
        /// A null Boosters array is still added as a key, but it is skipped when the token is
        /// built.
        /// </summary>
        protected override void AddData(Dictionary<string, object> data) {
            data.Add("level_id", LevelId);
            data.Add("level_time", LevelTime);
            data.Add("cohort", Cohort);
            data.Add("conversion", Conversion);
            data.Add("ab_test", AbTest);
            data.Add("boosters", Boosters);
        }
    }
}
