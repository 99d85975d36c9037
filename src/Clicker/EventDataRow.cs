/*
 * One stored event: its MD5 token and the payload posted for it.
 */
using System.Collections.Generic;

namespace ObroMex.Clicker {
    public class EventDataRow {
        public string Token;
        public Dictionary<string, object> Data;
    }
}
