/*
 * Counts collected Shell elements, with a target taken from the board when no positive amount is
 * given.
 */
namespace ObroMex.Match3
{
	public class CollectShellsTask : BaseTask
	{
		public CollectShellsTask(int amount) : base(amount)
		{
		}

		public override bool Validate(INode element)
		{
			// Progress counts only level-1 Shells, while Setup counts every Shell whatever its
			// level.
			return element is Shell && ((Shell) element).Level == 1;
		}

		public override void Setup(Game game)
		{
			if (RequiredAmount > 0) return;
			
			foreach (var slot in game.Field)
			{
				if (slot?.Element == null) continue;
				
				var element = slot.Element;

				if (element is IDecorator)
					element = (element as IDecorator).GetPrimaryElement();
				
				if (element is Shell)
					RequiredAmount++;
			}
		}
	}
}
