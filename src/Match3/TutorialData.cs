/*
 * Holds a move number with tutorial options. Its JSON settings map camelCase keys, read enums by
 * name, convert vectors through VectorIntConverter and ignore $-prefixed metadata.
 */
using ObroMex.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace ObroMex.Match3 {
    public class TutorialData {
        public int Move { get; set; }
        public GameTutorialOptions Options { get; set; }
    }

    public static class TutorialDataJsonConverter {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            Converters = { new VectorIntConverter(), new StringEnumConverter() }
        };
    }
}
