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
            var json = JsonConvert.SerializeObject(_metaGame.CurrentWorld.Decorations);
            
            PlayerPrefs.SetString(key, json);
        }
    }
}
