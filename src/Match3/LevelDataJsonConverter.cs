/*
 * Converts a level cell value that appears in JSON as either a bare integer or an object, and
 * builds shared serializer settings that use it. The static constructor pairs this converter with
 * VectorIntConverter under camel-case names, ignored metadata properties and no date parsing.
 * Serializing through Settings sends each CellUnionData to ReadJson and WriteJson. Reading chooses
 * the member by the current token, and writing chooses the form by which member is set.
 */
namespace ObroMex.Match3
{
    using Newtonsoft.Json;
    using System;

    public class LevelDataJsonConverter : JsonConverter
    {
        public static readonly JsonSerializerSettings Settings;

        static LevelDataJsonConverter()
        {
            JsonSerializerSettings settings = new JsonSerializerSettings {
                MetadataPropertyHandling = MetadataPropertyHandling.Ignore
            };
            // Strings that look like dates stay strings instead of becoming DateTime values.
            settings.DateParseHandling = DateParseHandling.None;
            settings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
            settings.Converters.Add(new VectorIntConverter());
            settings.Converters.Add(new LevelDataJsonConverter());
            Settings = settings;
        }

        /// <summary>
        /// Only CellUnionData is claimed here, so the ReadJson and WriteJson type checks fail only
        /// when they are called directly with another type.
        /// </summary>
        public override bool CanConvert(Type objectType) => 
            (objectType == typeof(LevelData.CellUnionData));

        private LevelData.CellUnionData ReadCellUnionData(JsonReader reader, JsonSerializer serializer)
        {
            LevelData.CellUnionData data = new LevelData.CellUnionData();
            // Any token other than an integer or an object start, such as null or a string, leaves
            // both members unset. For example, 5 sets Integer to 5, while {...} sets CellClass.
            switch (reader.TokenType)
            {
                case JsonToken.Integer:
                    data.Integer = serializer.Deserialize<int>(reader);
                    break;

                case JsonToken.StartObject:
                    // Nested objects go back through the same serializer, so Cell's properties
                    // also get camel-case names and the registered converters.
                    data.CellClass = serializer.Deserialize<LevelData.Cell>(reader);
                    break;
            }
            return data;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (objectType != typeof(LevelData.CellUnionData))
            {
                throw new Exception("Unknown type");
            }
            return this.ReadCellUnionData(reader, serializer);
        }

        private void WriteCellUnionData(LevelData.CellUnionData data, JsonWriter writer, JsonSerializer serializer)
        {
            // CellClass is checked first, so when both members are set only the object form is
            // written; when neither is set null is written, which reads back with neither set.
            if (data.CellClass != null)
            {
                serializer.Serialize(writer, data.CellClass);
            }
            else if (data.Integer.HasValue)
            {
                serializer.Serialize(writer, data.Integer);
            }
            else
            {
                writer.WriteNull();
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Type type = value.GetType();
            if (type != typeof(LevelData.CellUnionData))
            {
                throw new Exception("Unknown type");
            }
            this.WriteCellUnionData((LevelData.CellUnionData) value, writer, serializer);
        }
    }
}
