// Stand-in for Zenject's installers (written from the game's calls).
using UnityEngine;

namespace Zenject
{
    /// <summary>An installer component; its context calls InstallBindings with its container.</summary>
    public class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container;

        public virtual void InstallBindings()
        {
        }

        internal void InstallInto(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }
    }

    public class MonoInstaller<TDerived> : MonoInstaller
        where TDerived : MonoInstaller<TDerived>
    {
    }

    /// <summary>A plain installer, run by the static Install(container).</summary>
    public class Installer<TDerived>
        where TDerived : Installer<TDerived>
    {
        protected DiContainer Container;

        public virtual void InstallBindings()
        {
        }

        public static void Install(DiContainer container)
        {
            var installer = (TDerived)container.Instantiate(typeof(TDerived), null);
            installer.Container = container;
            installer.InstallBindings();
        }
    }
}
