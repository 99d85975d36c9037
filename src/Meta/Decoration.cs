/*
 * A placed instance of a decoration prototype. Position, scale and reflection are its own state,
 * while type, sid, access level and price read through to the prototype. With opt-in
 * serialization, only Id, Position, Scale, Reflection and PrototypeId go into the saved JSON.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Decoration
    {
        [JsonProperty]
        public int Id { get; set; }
        
        [JsonProperty]
        public Vector2 Position { get; set; }
        
        [JsonProperty]
        public float Scale { get; set; }
        
        [JsonProperty]
        public bool Reflection { get; set; }
        
        /// <summary>
        /// Written to JSON although it has no setter; DecorationConverter reads it back to choose
        /// the prototype before filling in the rest.
        /// </summary>
        [JsonProperty]
        public int PrototypeId
        {
            get { return _prototype.Id; }
        }

        public DecorationType Type
        {
            get { return _prototype.DecorationType; }
        }

        public string Sid
        {
            get { return _prototype.Sid; }
        }
        
        public int AccessLevel
        {
            get { return _prototype.AccessLevel; }
        }
        
        public int Price
        {
            get { return _prototype.Price; }
        }
        
        /// <summary>
        /// Set once in the constructor; every read-through property depends on it being non-null.
        /// </summary>
        private readonly DecorationPrototype _prototype;
    
        public Decoration(DecorationPrototype prototype)
        {
            _prototype = prototype;
        }

        public void Move(Vector2 position)
        {
            Position = position;
        }
        
        public void Reflect()
        {
            Reflection = !Reflection;
        }
        
        public void Resize(float scale)
        {
            Scale = scale;
        }
    }
}
