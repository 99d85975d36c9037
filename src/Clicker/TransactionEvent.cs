/*
 * In-game transaction event with level, cohort, debit, type, amount, reference, A/B test and
 * server fields, all integers.
 */
using System.Collections.Generic;

namespace ObroMex.Clicker {
    public class TransactionEvent : Event {
        
        public int LevelId { get; set; }
        public int LevelTime { get; set; }
        public int Cohort { get; set; }
        public int Debit { get; set; }
        public int Type { get; set; }
        public int Amount { get; set; }
        public int Ref { get; set; }
        public int RefId { get; set; }
        public int AbTest { get; set; }
        public int Server { get; set; }

        public override string EventType { get { return "transaction"; } }
        
        protected override void AddData(Dictionary<string, object> data) {
            data.Add("level_id", LevelId);
            data.Add("level_time", LevelTime);
            data.Add("cohort", Cohort);
            data.Add("debit", Debit);
            // This type key lives in the event's data dictionary, apart from the type key
            // ClickerEvents puts on the outer row, so the two do not collide.
            data.Add("type", Type);
            data.Add("amount", Amount);
            data.Add("ref", Ref);
            data.Add("ref_id", RefId);
            data.Add("ab_test", AbTest);
            data.Add("server", Server);
        }

    }
}
