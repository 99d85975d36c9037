using System;
using ObroMex.Meta;
using UnityEngine;
using Zenject;

namespace ObroMex.Tests
{
    internal static class LobbyHelpers
    {
        /// <summary>
        /// A returning player (level 3) in the Lobby; prepare sets more saved prefs.
        /// </summary>
        public static DiContainer Lobby(Action prepare = null, bool online = false)
        {
            TestGame.BootAndPlay(() =>
            {
                PlayerPrefs.SetInt("level", 3);
                prepare?.Invoke();
            }, online);
            return TestGame.SceneContainer("Lobby");
        }

        /// <summary>Saved health, last updated <paramref name="secondsAgo"/> seconds ago.</summary>
        public static void SaveHealth(float health, int secondsAgo = 0)
        {
            PlayerPrefs.SetFloat("health", health);
            PlayerPrefs.SetInt("health_update_time", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - secondsAgo);
        }

        /// <summary>
        /// Fires AcquireDecorationSignal(id) as the store does and answers as the views would: the
        /// control panel accepts or declines, the world view places the item at position, the
        /// stars panel ends its fly.
        /// </summary>
        public static void Acquire(DiContainer lobby, int id, bool accept, Vector2 position = default)
        {
            var started = lobby.Resolve<DecorationAcquireStartedSignal>();
            var accepted = lobby.Resolve<DecorationAcquireAcceptedSignal>();
            var collect = lobby.Resolve<ExperienceCollectSignal>();
            Action<Decoration, int, Action, Action> onStarted = (d, exp, yes, no) => (accept ? yes : no)();
            Action<Decoration, Action<Vector2, Vector2>> onAccepted = (d, placed) => placed(position, Vector2.zero);
            Action<int, Vector2, Action> onCollect = (exp, at, done) => done();
            started.Listen(onStarted);
            accepted.Listen(onAccepted);
            collect.Listen(onCollect);
            lobby.Resolve<AcquireDecorationSignal>().Fire(id);
            started.Unlisten(onStarted);
            accepted.Unlisten(onAccepted);
            collect.Unlisten(onCollect);
        }
    }
}
