using Zenject;

namespace ObroMex
{
    public class RealTimeInstaller : Installer<RealTimeInstaller>
    {
        public override void InstallBindings()
        {
            // NonLazy, so the first network time fetch starts at boot.
            Container.BindInterfacesTo<RealTime>().AsSingle().NonLazy();
        }
    }
}
