/*
 * Leaves for the Lobby scene. It stops every running coroutine, then passes the scene switch two
 * callbacks: one stops all audio and loads the Lobby sound set, the other binds the game result
 * into the supplied container unless it is null.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class SwitchToLobbyCommand : ICommand<GameResult>
    {
        [Inject] private IAudioPlayer _audioPlayer;
        [Inject] private IRoutineRunner _routineRunner;
        [Inject] private SwitchSceneSignal _switchSceneSignal;
        
        public void Execute(GameResult gameResult)
        {
            _routineRunner.StopAllCoroutines();
            
            _switchSceneSignal.Fire("Lobby", () =>
            {
                _audioPlayer.StopAll();
                _audioPlayer.LoadSounds("Sounds/Lobby");
            }, container =>
            {
                if (gameResult != null)
                    container.BindInstance(gameResult);
            });
        }
    }
}
