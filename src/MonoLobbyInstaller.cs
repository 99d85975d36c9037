/*
 * Registers the lobby's Zenject bindings: the scene's blocking UI colliders, a window factory fed
 * with window prefabs, factories for world and decoration views, and prefab-backed factories for
 * currency bonus and fly views.
 */
using ObroMex;
using ObroMex.Meta;
using Zenject;
using UnityEngine;

public partial class MonoLobbyInstaller : MonoInstaller<MonoLobbyInstaller> {
    [SerializeField] private Settings _settings;

    public override void InstallBindings() {
        // Finds one AreaUIColliders already in the scene and shares it with every injectee.
        Container.Bind<AreaUIColliders>().FromComponentInHierarchy().AsCached();

        Container.BindFactory<System.Type, BaseWindow, BaseWindow.Factory>()
            .FromIFactory(binding => {
                binding
                    .To<WindowFactory>()
                    .AsCached()
                    .WithArguments(_settings.WindowPrefabs)
                    .NonLazy();
            });

        Container.BindFactory<World, WorldView, WorldView.Factory>()
            .FromFactory<WorldViewFactory>();

        Container.BindFactory<Decoration, BaseDecorationView, BaseDecorationView.Factory>()
            .FromFactory<DecorationViewFactory>();

        Container.BindFactory<CurrencyBonusView, CurrencyBonusView.Factory>()
            .WithId("Coin")
            .FromComponentInNewPrefab(_settings.CoinBonusViewPrefab);

        Container.BindFactory<CurrencyBonusView, CurrencyBonusView.Factory>()
            .WithId("Gem")
            .FromComponentInNewPrefab(_settings.GemBonusViewPrefab);

        // Each Create instantiates a new copy of the prefab and returns its component.
        Container.BindFactory<FlyHeapView, FlyHeapView.Factory>()
            .FromComponentInNewPrefab(_settings.FlyHeapViewPrefab);

        Container.BindFactory<FlyObjectView, FlyObjectView.Factory>()
            .FromComponentInNewPrefab(_settings.FlyObjectViewPrefab);
    }
}
