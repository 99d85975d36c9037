/*
 * Loads a decoration's prefab from Resources at Prefabs/Decorations/<Sid>View, with the
 * decoration's Sid put in the placeholder, and instantiates it through the Zenject container so
 * the returned view's injected members are filled.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class DecorationViewFactory : IFactory<Decoration, BaseDecorationView>
    {
        private const string DecorationPrefabsPath = "Prefabs/Decorations/{0}View";
        private DiContainer _container;

       
        public DecorationViewFactory(DiContainer container)
        {
            _container = container;
        }
        
        public BaseDecorationView Create(Decoration decoration)
        {
            var path = string.Format(DecorationPrefabsPath, decoration.Sid);
            
            var prefab = Resources.Load(path);
            
            return _container.InstantiatePrefabForComponent<BaseDecorationView>(prefab);
        }
    }
}
