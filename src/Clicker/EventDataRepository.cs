/*
 * Stores serialized events in a SQLite file with one table of token and JSON text. Each public
 * call opens its own connection, creates the table if the file did not exist beforehand, runs its
 * work, then closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

namespace ObroMex.Clicker {

	public class EventDataRepository {
		
		private string _dbFilePath;
		
		public EventDataRepository(string dbFilePath) {
			this._dbFilePath = dbFilePath;
		}
		
		private string ConnectionString {
		    get { return string.Format("URI = file:{0}", _dbFilePath); }
		}

		private static void CreateSchemaIfNotExists(SqliteConnection connection) {
		    using (var createCommand = connection.CreateCommand()) {
			createCommand.CommandText = "CREATE TABLE IF NOT EXISTS events (token varchar(100), data text)";
			createCommand.ExecuteNonQuery();
		    }
		}

		private void ExecuteWithConnection(Action<SqliteConnection> action) {
		    // Checked before Open, because opening creates the file; a check made afterwards would
		    // never create the table.
		    bool createSchema = !File.Exists(_dbFilePath);
		    using (var connection = new SqliteConnection(ConnectionString)) {
			connection.Open();
			if (createSchema) {
			    CreateSchemaIfNotExists(connection);
			}
			action(connection);
		    }
		}
		
		private T ExecuteWithConnection<T>(Func<SqliteConnection, T> action) {
		    bool createSchema = !File.Exists(_dbFilePath);
		    using (var connection = new SqliteConnection(ConnectionString)) {
			connection.Open();
			if (createSchema) {
			    CreateSchemaIfNotExists(connection);
			}
			return action(connection);
		    }
		}

		public void SaveEvents(EventDataRow[] events) {
		    ExecuteWithConnection(connection => {
			// All inserts share one transaction that is committed only after the loop, so a
			// failing row leaves none of the batch stored.
			using (var transaction = connection.BeginTransaction()) {
			    using (var command = connection.CreateCommand()) {
				command.CommandText = "INSERT INTO events VALUES (@Token, @Data)";
				command.Parameters.AddWithValue("Token", "token");
				command.Parameters.AddWithValue("Data", "data");
				foreach (var eventsItem in events) {
				    command.Parameters.Clear();
				    command.Parameters.AddWithValue("Token", eventsItem.Token);
				    // The event dictionary is stored as JSON text, which LoadEvents parses back.
				    command.Parameters.AddWithValue("Data", JsonConvert.SerializeObject(eventsItem.Data));
				    command.ExecuteNonQuery();
				}
			    }
			    transaction.Commit();
			}
		    });
		}

		/**
		 * Возвращает ранее сохраненные события.
		 */
		public EventDataRow[] LoadEvents(int limit) {
		    return ExecuteWithConnection(connection => {
			List<EventDataRow> events = new List<EventDataRow>();
			using (var command = connection.CreateCommand()) {
			    // There is no ORDER BY, so which rows a limited read returns is left to SQLite.
			    command.CommandText = "SELECT token, data FROM events LIMIT @Limit";
			    command.Parameters.AddWithValue("Limit", limit);
			    using (var reader = command.ExecuteReader()) {
				while (reader.Read()) {
				    string token = reader.GetString(0);
				    // Json.NET restores nested values as its own types, such as JArray for arrays
				    // and long for integers; Publish only serializes them again.
				    Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(reader.GetString(1));
				    events.Add(new EventDataRow() {
					Token = token,
					Data = data
				    });
				}
			    }
			}
			return events.ToArray();
		    });
		}

		/**
		 * Удаляет события по токенам
		 */
		public void RemoveEvents(string[] tokens) {
		    ExecuteWithConnection(connection => {
			using (var command = connection.CreateCommand()) {
			    // One parameter per token: two tokens build DELETE FROM events WHERE token IN
			    // (@Token0, @Token1).
			    string[] names = new string[tokens.Length];
			    for (int i = 0; i < tokens.Length; i++) {
				names[i] = "@Token" + i;
				command.Parameters.AddWithValue("Token" + i, tokens[i]);
			    }
			    command.CommandText = string.Format("DELETE FROM events WHERE token IN ({0})", string.Join(", ", names));
			    command.ExecuteNonQuery();
			}
		    });
		}

	}
}
