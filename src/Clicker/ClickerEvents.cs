/*
 * Collects analytics events in memory, saves them to a local SQLite file and sends them to a
 * server in batches. PushEvent stamps each event with the registered API data and buffers it.
 * Flush turns the buffer into token-signed rows and saves them. Publish loads up to a limit of
 * saved rows, signs the batch, posts it as JSON, and deletes the rows it sent once the request
 * succeeds. RegisterApiData must come before PushEvent, because the API values are copied into
 * each event at push time; the API uid is read again when publishing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using Application = UnityEngine.Application;
using Debug = UnityEngine.Debug;

namespace ObroMex.Clicker {
    public class ClickerEvents {
        private const string DBFileName = "clicker.events.s3db";
        /// <summary>
        /// Seconds (30 minutes) that must pass after an accepted login event before another login
        /// event is buffered.
        /// </summary>
        private const int LoginEventTimeInterval = 1800;
        private readonly List<Event> _events;
		    
        private int _apiType;
        private string _apiUid;
        private string _appVersion;
        private string _endPoint;
        private EventDataRepository _repository;
        private string _serverURL = "http://api.stats.example/v1/events/create";

        private bool _ignoreEvents;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first login event always passes the interval check.
        /// </summary>
        private DateTime _lastLoginEventTime;
		    
        public ClickerEvents() {
            string dbFilePath = Path.Combine(Application.persistentDataPath, DBFileName);
            _repository = new EventDataRepository(dbFilePath);
            _events = new List<Event>();
        }

        public bool PublicationInProgress { get; private set; }

        public int PublicationFailuresCount { get; private set; }

        public void PushEvent(Event ev) {
            if (_ignoreEvents) {
                return;
            }
			
            // Login events are throttled. One pushed 10 minutes after the last accepted login
            // gives delta 600 s < 1800, so it is dropped and the stored time is not updated.
            if (ev.EventType == "login") {
                TimeSpan delta = DateTime.Now.Subtract(_lastLoginEventTime);
                if (delta.TotalSeconds < LoginEventTimeInterval) {
                    return;
                }
				
                _lastLoginEventTime = DateTime.Now;
            }
			
            Debug.LogFormat("Push {0} event", ev.EventType);
            ev.AddGeneralData(_apiType, _apiUid, _appVersion);
            _events.Add(ev);
        }

        public void RegisterApiData(int apiType, string apiUid, string appVersion) {
            this._apiType = apiType;
            this._apiUid = apiUid;
            this._appVersion = appVersion;
        }
        
        public void RegisterEndPoint(string endPoint) {
            this._endPoint = endPoint;
        }
        
        public void RegisterUrl(string url) {
            _serverURL = url;
        }

        public void SetIgnoreEvents(bool ignoreEvents) {
            _ignoreEvents = ignoreEvents;
        }

        /// <summary>
        /// The token is the MD5 hex of the event's values sorted by key. The signature hashes the
        /// token's first five characters plus the event type: a login event whose token starts
        /// "3fa9c" hashes "3fa9clogin".
        /// </summary>
        private EventDataRow EventToEventDataRow(Event userEvent) {
            Dictionary<string, object> data = userEvent.ToDictionary();
            string token = Utils.DictionaryToToken(data);
            string signature = Utils.GetHash(token.Substring(0, 5) + userEvent.EventType);

            return new EventDataRow {
                Token = token,
                Data = new Dictionary<string, object> {
                    {"type", userEvent.EventType},
                    {"data", data},
                    {"token", token},
                    {"signature", signature}
                }
            };
        }
		    
        public void Flush() {
            try {
                Debug.Log("Store events to disk");
                // If conversion or saving throws, the buffer is not cleared, so the same events
                // are tried again on the next Flush.
                EventDataRow[] rows = _events.Select(EventToEventDataRow).ToArray();
                _repository.SaveEvents(rows);
                _events.Clear();
            } catch (Exception e) {
                Debug.LogErrorFormat("Unable store events to database {0}", e.Message);
                Debug.LogException(e);
            }
        }
		    
        public async Task<bool> Publish(int limit = 500) {
            // Blocks overlapping calls while an earlier request is being awaited. The flag is
            // cleared again on the serialisation-failure, HTTP-error and success returns.
            if (PublicationInProgress) {
                Debug.LogWarning("Unable to publish events. Publication in progress already.");
                return false;
            }

            EventDataRow[] dataRows = _repository.LoadEvents(limit);
            int amount = dataRows.Length;
            // An empty store counts as a successful publish and leaves the flag and the failure
            // count untouched.
            if (amount <= 0) {
                return true;
            }
			
            PublicationInProgress = true;

            string[] tokens = dataRows.Select(row => row.Token).ToArray();
            Dictionary<string, object>[] events = dataRows.Select(row => row.Data).ToArray();
			
            Debug.LogFormat("Publish {0} events", events.Length);

            string data;
            try {
                // The batch signature is the MD5 of all tokens followed by the API uid, joined
                // with no separator: tokens "t1" and "t2" with uid "u" hash "t1t2u".
                string sign = Utils.GetHash(Utils.MergerStringArray(tokens, new []{_apiUid}).Aggregate("", (current, s) => current + s));
                data = Newtonsoft.Json.JsonConvert.SerializeObject(new { api_uid = _apiUid, sign = sign, events = events });
            }
            catch (Exception e) {
                Debug.LogException(e);
                PublicationInProgress = false;
                return false;
            }

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
            using UnityWebRequest request = new UnityWebRequest(_serverURL, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(bytes));
            request.SetRequestHeader("Content-Type", "application/json");
            AsyncOperation operation = request.SendWebRequest();
			
            await operation;
			
            if (request.downloadHandler != null) {
                if (request.isNetworkError || request.isHttpError) {
                    Debug.LogError("Error My Events Post " + request.downloadHandler.text);
                    PublicationInProgress = false;
                    // Counts consecutive failed requests; the success path resets it to zero.
                    PublicationFailuresCount++;
                    return false;
                }

                if (request.isDone) {
                    Debug.Log("Events post is done");

                    Newtonsoft.Json.Linq.JToken.Parse(request.downloadHandler.text);
                }
            }

            // Deletes by the tokens that were sent, so rows flushed while the request was in
            // flight stay for the next Publish.
            _repository.RemoveEvents(tokens);

            Debug.Log("Events clear");

            PublicationFailuresCount = 0;
            PublicationInProgress = false;
            return true;
        }
    }
}
