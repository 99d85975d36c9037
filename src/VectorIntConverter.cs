/*
 * Json.NET converter that writes Vector2Int and Vector3Int as objects with integer x and y
 * properties, plus z for the 3D type, and reads them back. CanConvert claims each type only when
 * its flag is set, and both flags are on by default. ReadJson treats anything that is not the 2D
 * type as the 3D type. A JSON null reads as a zero vector.
 */
namespace ObroMex
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json.Shims;
    using UnityEngine;

    /// <summary>
    /// Keeps the type from being stripped from builds.
    /// </summary>
    [Preserve]
    public class VectorIntConverter : JsonConverter
    {
        private static readonly Type V2 = typeof(Vector2Int);
        private static readonly Type V3 = typeof(Vector3Int);

        public VectorIntConverter()
        {
            EnableVector2 = true;
            EnableVector3 = true;
        }

        /// <summary>
        /// Chains to the default constructor, then overrides both flags.
        /// </summary>
        public VectorIntConverter(bool enableVector2, bool enableVector3) : this()
        {
            EnableVector2 = enableVector2;
            EnableVector3 = enableVector3;
        }

        public bool EnableVector2 { get; set; }
        public bool EnableVector3 { get; set; }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            var type = value.GetType();
            // Exact type match, so a value of any other type is written as null.
            if (type == V2)
            {
                var v2 = (Vector2Int) value;
                WriteVector(writer, v2.x, v2.y, null);
            }
            else if (type == V3)
            {
                var v3 = (Vector3Int) value;
                WriteVector(writer, v3.x, v3.y, v3.z);
            }
            else
            {
                writer.WriteNull();
            }
        }

        private static void WriteVector(JsonWriter writer, int x, int y, int? z)
        {
            writer.WriteStartObject();
            
            writer.WritePropertyName("x");
            writer.WriteValue(x);
            
            writer.WritePropertyName("y");
            writer.WriteValue(y);
            
            // Only the 3D path passes z, so 2D output has just x and y, e.g. {"x":1,"y":2}.
            if (z != null)
            {
                writer.WritePropertyName("z");
                writer.WriteValue(z.Value);
            }
            
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (objectType == V2)
            {
                return PopulateVector2(reader);
            }

            // Any type other than Vector2Int lands here, which relies on CanConvert admitting only
            // the two vector types.
            return PopulateVector3(reader);
        }

        public override bool CanConvert(Type objectType)
        {
            return EnableVector2 && objectType == V2 || EnableVector3 && objectType == V3;
        }

        private static Vector2Int PopulateVector2(JsonReader reader)
        {
            var value = new Vector2Int();
            if (reader.TokenType != JsonToken.Null)
            {
                // Loads the whole object from the reader; a missing x or y property makes the
                // Value call throw.
                var jObject = JObject.Load(reader);
                var x = jObject["x"].Value<int>();
                var y = jObject["y"].Value<int>();
                value.x = x;
                value.y = y;
            }

            return value;
        }

        private static Vector3Int PopulateVector3(JsonReader reader)
        {
            var value = new Vector3Int();
            if (reader.TokenType != JsonToken.Null)
            {
                var jObject = JObject.Load(reader);
                var x = jObject["x"].Value<int>();
                var y = jObject["y"].Value<int>();
                // z is required here, so a 2D-shaped object fails when it is read as a Vector3Int.
                var z = jObject["z"].Value<int>();
                value.x = x;
                value.y = y;
                value.z = z;
            }

            return value;
        }
    }
}
