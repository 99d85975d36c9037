/*
 * Builds the world for an id and makes it the current world. It restores decorations stored in
 * PlayerPrefs under the same "world_{id}" key that SaveCurrentWorldCommand writes. The previous
 * world is disposed before it is replaced, and the player's current world id is saved only when it
 * changes.
 */
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class LoadWorldCommand : ICommand<int>
    {
        [Inject] 
        private MetaGame _metaGame;
        
        [Inject]
        private Player _player;
        
        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;
        
        [Inject] 
        private WorldLoadedSignal _worldLoadedSignal;
        
        /// <summary>
        /// Rebuilds a world from its prototype, adds the decorations stored in PlayerPrefs (but not
        /// those whose prototype is gone), and replaces the current world.
        /// </summary>
        public void Execute(int worldId)
        {
            // First throws when no world prototype has this id.
            var prototype = _metaGame.WorldPrototypes.First(proto => proto.Id == worldId);
            var world = new World(prototype);
            var key = string.Format("world_{0}", world.PrototypeId);
            // A key that was never set reads as an empty string, which the length check below
            // treats as no saved decorations.
            var json = PlayerPrefs.GetString(key);

            if (json.Length != 0)
            {
                var converter = new DecorationConverter(_metaGame.DecorationPrototypes.ToArray());
                var decorations = JsonConvert.DeserializeObject<Decoration[]>(json, converter);
                
                // The converter returns null for decorations whose prototype no longer exists, and
                // they are filtered out here.
                world.Decorations.AddRange(decorations.Where(decoration => decoration != null));
            }
            
            if (_metaGame.CurrentWorld != null)
            {
                _metaGame.CurrentWorld.Dispose();
            }
            
            _metaGame.CurrentWorld = world;
            
            _worldLoadedSignal.Fire(world);
            
            // Reloading the world already recorded on the player skips the profile save.
            if (_player.CurrentWorld != worldId)
            {
                _player.CurrentWorld = worldId;
                _savePlayerProfileSignal.Fire();
            }
        }
    }
}
