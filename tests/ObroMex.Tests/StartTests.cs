using ObroMex.Match3;
using UnityEngine.SceneManagement;
using Xunit;

namespace ObroMex.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewPlayerStartsInLevelOneAfterPlay()
        {
            TestGame.BootAndPlay();

            // The application-start commands loaded a first profile, at level 1.
            Assert.Equal(1, TestGame.Project.Resolve<Player>().Level);
            // A level-1 player goes straight into level 1; the preloader is gone.
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName(Host.GameHost.PreloaderSceneName).isLoaded);
            Assert.Equal(1, TestGame.SceneContainer("Game").Resolve<Game>().LevelData.Id);
        }
    }
}
