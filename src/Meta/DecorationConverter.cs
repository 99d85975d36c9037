/*
 * Turns saved decoration JSON back into Decoration objects, which cannot be built without a
 * prototype. It matches each object's PrototypeId against the array given at construction. It only
 * reads; writing throws.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObroMex.Meta
{
    class DecorationConverter : JsonConverter
    {
        private readonly DecorationPrototype[] prototypes;

        public DecorationConverter(DecorationPrototype[] protos)
        {
            prototypes = protos;
        }
        
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // SaveCurrentWorldCommand serializes without this converter, so only reading goes
            // through it.
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jo = JObject.Load(reader);
            // The saved PrototypeId picks the prototype. A decoration whose prototype is gone reads
            // as null.
            var prototypeId = (int)jo["PrototypeId"];
            // Array.Find returns null when no prototype has the saved id, for example one removed
            // from the game data.
            var prototype  = Array.Find(prototypes, proto => proto.Id == prototypeId);
            if (prototype == null)
            {
                return null;
            }
            var decoration = new Decoration(prototype);
            
            // Populate copies the remaining JSON values, such as Position, Scale and Reflection,
            // onto the instance already built with its prototype.
            serializer.Populate(jo.CreateReader(), decoration);
            
            return decoration;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Decoration);
        }
    }
}
