/*
 * Leaves for the Game scene. It stops every running coroutine, then passes the scene switch two
 * callbacks: one stops all audio and loads the Game sound set, the other binds the start options
 * into the supplied container unless they are null.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class SwitchToGameCommand : ICommand<StartGameOptions>
    {
        [Inject] private IRoutineRunner _routineRunner;
        [Inject] private IAudioPlayer _audioPlayer;
        [Inject] private SwitchSceneSignal _switchSceneSignal;
        
        public void Execute(StartGameOptions gameOptions)
        {
            _routineRunner.StopAllCoroutines();
            
            _switchSceneSignal.Fire("Game", () =>
            {
                _audioPlayer.StopAll();
                _audioPlayer.LoadSounds("Sounds/Game");
            }, container =>
            {
                if (gameOptions != null)
                    container.BindInstance(gameOptions);
            });
        }
    }
}
