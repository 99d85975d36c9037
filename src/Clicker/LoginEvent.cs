/*
 * Login event carrying cohort and A/B test. ClickerEvents drops it when another login was accepted
 * within the last 30 minutes.
 */
using System.Collections.Generic;

namespace ObroMex.Clicker {
    public class LoginEvent : Event {
        public int Cohort { get; set; }
        public int AbTest { get; set; }

        public override string EventType { get { return "login"; } }

        protected override void AddData(Dictionary<string, object> data) {
            data.Add("cohort", Cohort);
            data.Add("ab_test", AbTest);
        }
    }
}
