/*
 * Wires the preloading flow. Scene start runs SyncLevelsCommand. Finishing level sync runs
 * PreloadMainSceneCommand, whose completion signal is declared here for the mediator to listen to.
 */
using ObroMex.Match3;
using Zenject;

namespace ObroMex
{
    public class PreloadingInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<PreloadingCompleteSignal>();
            Container.DeclareSignal<LevelsSyncFinishedSignal>();

            Container.BindSignal<SceneStartSignal>().To<SyncLevelsCommand>();
            Container.BindSignal<LevelsSyncFinishedSignal>().To<PreloadMainSceneCommand>();
        }
    }
}
