/*
 * Level-start event of type game_start with level id, time, cohort, conversion, boosters and A/B
 * test.
 */
using System.Collections.Generic;

namespace ObroMex.Clicker {
    public class GameStartEvent : Event {
        
        public int LevelId { get; set; }
        public int LevelTime { get; set; }
        public int Cohort { get; set; }
        public int Conversion { get; set; }
        public int AbTest { get; set; }
        /// <summary>
        /// Boosters enter the token as their numbers joined with no separator, so {1, 23} gives
        /// "123".
        /// </summary>
        public int[] Boosters { get; set; }

        public override string EventType { get { return "game_start"; } }

        protected override void AddData(Dictionary<string, object> data) {
            data.Add("level_id", LevelId);
            data.Add("level_time", LevelTime);
            data.Add("cohort", Cohort);
            data.Add("conversion", Conversion);
            data.Add("boosters", Boosters);
            data.Add("ab_test", AbTest);
        }
    }
}
