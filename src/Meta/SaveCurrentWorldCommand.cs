using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class SaveCurrentWorldCommand : ICommand
    {
        [Inject] 
        private MetaGame _metaGame;
        
        /// <summary>
        /// Writes the current world's decorations to the same key LoadWorldCommand reads from.
        /// CurrentWorld must already be set.
        /// </summary>
        public void Execute()
        {
            var key = string.Format("world_{0}", _metaGame.CurrentWorld.PrototypeId);
            // Vector2's normalized property is a Vector2 too, so Newtonsoft's loop check needs Ignore.
            var json = JsonConvert.SerializeObject(_metaGame.CurrentWorld.Decorations, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            
            PlayerPrefs.SetString(key, json);
        }
    }
}
