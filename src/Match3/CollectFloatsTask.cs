/*
 * Counts collected Float elements, deriving the target from the board when none is preset.
 */
namespace ObroMex.Match3
{
	public class CollectFloatsTask : BaseTask
	{
		public CollectFloatsTask(int amount) : base(amount)
		{
		}

		public override bool Validate(INode element)
		{
			return element is Float;
		}

		public override void Setup(Game game)
		{
			// A positive preset amount is kept; otherwise each Float found on the board is added
			// to it.
			if (RequiredAmount > 0) return;
			
			foreach (var slot in game.Field)
			{
				if (slot?.Element == null) continue;
				
				var element = slot.Element;

				if (element is IDecorator)
					element = (element as IDecorator).GetPrimaryElement();
				
				if (element is Float)
					RequiredAmount++;
			}
		}
	}
}
