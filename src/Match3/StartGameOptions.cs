/*
 * Bundles the level data, chosen boosters and an optional bot mode, which defaults to null, for
 * starting a game.
 */
namespace ObroMex.Match3
{
	public class StartGameOptions
	{
		public Level LevelData;
		public BoosterType[] Boosters;
		public BotMode? BotMode;

		public StartGameOptions()
		{
		}

		public StartGameOptions(Level levelData, BoosterType[] boosters, BotMode? botMode = null)
		{
			LevelData = levelData;
			Boosters = boosters;
			BotMode = botMode;
		}
	}
}
