/*
 * Base for analytics events. The constructor gives each instance a 10-character random value and a
 * UTC timestamp, and ToDictionary writes these shared fields before the subclass adds its own
 * through AddData.
 */
using System;
using System.Collections.Generic;

namespace ObroMex.Clicker {
    public abstract class Event {
        
        public abstract string EventType { get; }
        
        protected abstract void AddData(Dictionary<string, object> data);

        protected Event() {
            this.Rand = Utils.RandomString(10);
            this.Stamp = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public int ApiType { get; set; }
        public string ApiUid { get; set; }

        public string Rand { get; set; }
        public string Stamp { get; set; }
        
        public string AppVersion { get; set; }
        
        public void AddGeneralData(int apiType, string apiUid, string appVersion) {
            this.ApiType = apiType;
            this.ApiUid = apiUid;
            this.AppVersion = appVersion;
        }
        
        public Dictionary<string, object> ToDictionary() {
            Dictionary<string, object> data = new Dictionary<string, object>() {
                {"api_type", ApiType},
                {"api_uid", ApiUid},
                {"rand", Rand},
                {"stamp", Stamp},
                {"version", AppVersion}
            };
            
            // Dictionary.Add throws on a repeated key, so subclasses must not reuse api_type,
            // api_uid, rand, stamp or version.
            AddData(data);

            return data;
        }
    }
}
