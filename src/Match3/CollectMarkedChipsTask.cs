/*
 * Counts collected MarkedChip elements, deriving the target from the board when none is preset.
 */
namespace ObroMex.Match3
{
	public class CollectMarkedChipsTask : BaseTask
	{
		public CollectMarkedChipsTask(int amount) : base(amount)
		{
		}

		public override bool Validate(INode element)
		{
			return element is MarkedChip;
		}

		public override void Setup(Game game)
		{
			if (RequiredAmount > 0) return;
			
			foreach (var slot in game.Field)
			{
				if (slot?.Element == null) continue;
				
				var element = slot.Element;

				// Decorated cells are unwrapped, so a chip under a decorator still counts toward
				// the target.
				if (element is IDecorator)
					element = (element as IDecorator).GetPrimaryElement();
				
				if (element is MarkedChip)
					RequiredAmount++;
			}
		}
	}
}
