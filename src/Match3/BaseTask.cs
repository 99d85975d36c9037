/*
 * Goal progress: a counter compared with a required total, where subclasses decide which elements
 * count and may derive the total from the board.
 */
using System;

namespace ObroMex.Match3
{
	public abstract class BaseTask : ITask
	{
		protected BaseTask(int amount)
		{
			RequiredAmount = amount;
		}

		public int CurrentAmount { get; protected set; }
		public int RequiredAmount { get; protected set; }

		/// <summary>
		/// Clamps at zero: 7 collected against 5 required reports 0 left.
		/// </summary>
		public int RemainingAmount => Math.Max(0, RequiredAmount - CurrentAmount);
		public bool Completed => CurrentAmount >= RequiredAmount;

		public void Increase()
		{
			CurrentAmount++;
		}

		public void Complete()
		{
			CurrentAmount = RequiredAmount;
		}

		public abstract bool Validate(INode element);
		public abstract void Setup(Game game);
	}
}
