/*
 * Counts collected floor Tiles; with no preset amount, the target sums every Tile's Level, so a
 * level-2 Tile adds 2.
 */
namespace ObroMex.Match3
{
	public class CollectFloorTilesTask : BaseTask
	{
		public CollectFloorTilesTask(int amount) : base(amount)
		{
		}

		public override bool Validate(INode element)
		{
			return element is Tile;
		}

		public override void Setup(Game game)
		{
			if (RequiredAmount > 0) return;
			
			foreach (var slot in game.Field)
			{
				if (slot?.Floor is Tile)
					RequiredAmount += ((Tile)slot.Floor).Level;
			}
		}
	}
}
