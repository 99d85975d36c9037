/*
 * Install event of type install carrying cohort, source and A/B test.
 */
using System.Collections.Generic;

namespace ObroMex.Clicker {
    public class InstallEvent : Event {

        /// <summary>
        /// Defaults to empty, so the source value is not null unless it is set to null.
        /// </summary>
        public string Source { get; set; } = string.Empty;
        public int Cohort { get; set; }
        public int AbTest { get; set; }

        public override string EventType { get { return "install"; } }

        protected override void AddData(Dictionary<string, object> data) {
            data.Add("cohort", Cohort);
            data.Add("source", Source);
            data.Add("ab_test", AbTest);
        }
    }
}
