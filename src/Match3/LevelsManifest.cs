/*
 * Holds a levels manifest read from JSON. Its settings map snake_case keys to the properties,
 * ignore $-prefixed metadata and keep date-like strings as plain text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObroMex.Match3 {
    public class LevelsManifest {
        public int Time { get; set; }
        public int MaxLevel { get; set; }
        public int BundleSize { get; set; }
        public string BundlePrefix { get; set; }

        public Dictionary<string, string> BundleHashes { get; set; }
    }

    public static class LevelsManifestJsonConverter {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            ContractResolver = new SnakeCasePropertyNamesContractResolver()
        };
    }
}
