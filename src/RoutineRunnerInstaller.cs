using UnityEngine;
using Zenject;

namespace ObroMex
{
    public class RoutineRunnerInstaller : Installer<RoutineRunnerInstaller>
    {
        public override void InstallBindings()
        {
            // One runner on its own GameObject, kept across scene loads like the project context.
            var runnerObject = new GameObject("RoutineRunner");
            Object.DontDestroyOnLoad(runnerObject);

            Container.BindInstance<IRoutineRunner>(runnerObject.AddComponent<RoutineRunner>());
        }
    }
}
