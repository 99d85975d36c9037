/*
 * Loads the world prefab from Resources at Prefabs/Worlds/<Sid>WorldView and instantiates it
 * through the Zenject container, so the resulting WorldView receives its injections.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class WorldViewFactory : IFactory<World, WorldView>
    {
        private const string WorldPrefabsPath = "Prefabs/Worlds/{0}WorldView";
        private DiContainer _container;

       
        public WorldViewFactory(DiContainer container)
        {
            _container = container;
        }
        
        public WorldView Create(World world)
        {
            var path = string.Format(WorldPrefabsPath, world.Sid);
            
            var prefab = Resources.Load(path);
            
            return _container.InstantiatePrefabForComponent<WorldView>(prefab);
        }
    }
}
