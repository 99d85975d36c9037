/*
 * Binds AudioPlayer as one shared instance under all its interfaces, with a pool whose
 * AudioSources are new components on the context root.
 */
using Zenject;
using UnityEngine;

namespace ObroMex
{
    public class AudioPlayerInstaller : Installer<AudioPlayerInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<AudioPlayer>().AsSingle();
            Container.Bind<AudioSource>().FromNewComponentOnRoot().AsTransient();
            Container.BindMemoryPool<AudioSource, AudioSourcePool>().FromResolve();
        }
    }
}
