/*
 * Payment event of type payment with cohort, reference ids, amount, currency and A/B test.
 */
using System.Collections.Generic;

namespace ObroMex.Clicker {
    public class PaymentEvent : Event {
        
        public int Cohort { get; set; }
        public int Ref { get; set; }
        public int RefId { get; set; }
        /// <summary>
        /// Amount and currency are strings, so they reach the token as given rather than through
        /// number formatting.
        /// </summary>
        public string Amount { get; set; }
        public string Currency { get; set; }
        public int AbTest { get; set; }

        public override string EventType { get { return "payment"; } }

        protected override void AddData(Dictionary<string, object> data) {
            data.Add("cohort", Cohort);
            data.Add("ref", Ref);
            data.Add("ref_id", RefId);
            data.Add("amount", Amount);
            data.Add("currency", Currency);
            data.Add("ab_test", AbTest);
        }
    }
}
