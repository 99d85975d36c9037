using ObroMex.Match3;
using UnityEngine;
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

            // The application-start commands loaded a first profile from Config/Application.
            var player = TestGame.Project.Resolve<Player>();
            Assert.Equal(1, player.Level);
            Assert.Equal("main", player.Chain);
            // A level-1 player goes straight into level 1; the preloader is gone.
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName(Host.GameHost.PreloaderSceneName).isLoaded);
            Assert.Equal(1, TestGame.SceneContainer("Game").Resolve<Game>().LevelData.Id);
        }

        [Fact]
        public void ReturningPlayerStartsInLobby()
        {
            TestGame.BootAndPlay(() => PlayerPrefs.SetInt("level", 3));

            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        }
    }
}
