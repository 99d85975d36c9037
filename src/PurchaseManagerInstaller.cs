using Zenject;

namespace ObroMex
{
    public class PurchaseManagerInstaller : Installer<PurchaseManagerInstaller>
    {
        public override void InstallBindings()
        {
            // The settings are bound by ProjectInstaller, only into IPurchaseManager. NonLazy, so
            // the store initializes at boot.
            Container.BindInterfacesTo<PurchaseManager>().AsSingle().NonLazy();
        }
    }
}
