/*
 * Level-failure event of type game_fail that carries the same level fields as the start and end
 * events.
 */
using System.Collections.Generic;

namespace ObroMex.Clicker {
    public class GameFailEvent : Event {
        
        public int LevelId { get; set; }
        public int LevelTime { get; set; }
        public int Cohort { get; set; }
        public int Conversion { get; set; }
        public int AbTest { get; set; }
        public int[] Boosters { get; set; }

        public override string EventType { get { return "game_fail"; } }

        /// <summary>
        /// The key order here differs from game_end but does not change the token, since the token
        /// sorts values by key.
        /// </summary>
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
