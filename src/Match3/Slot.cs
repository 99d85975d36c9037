/*
 * One board cell: it holds an element and a floor, knows its position in the shared field matrix,
 * and finds its neighbours through that matrix. LockedForFall combines a counted lock with a timed
 * lock that TakeLockingTime runs down. UpdateSideNodes and UpdateExitNodes cache neighbours and
 * fall targets, so they need rerunning after the layout, walls, water or portals change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ObroMex.Match3
{
	public class Slot
	{
		public Slot()
		{
			ExitNodes = new List<ExitNode>();
			SideFourNodes = new List<Slot>();
			SideEightNodes = new List<Slot>();
			_fallLockingTime = 0;
		}

		public DataMatrix2<Slot> Field { get; set; }
		public Vector2Int Position { get; set; }

		public IElement Element { get; set; }
		public IFloor Floor { get; set; }

		public bool Emitter { get; set; }
		public bool FloatEmitter { get; set; }

		public bool Closed { get; set; }
		public bool Protected { get; set; }
		public bool ProtectedOnStart { get; set; }
		public bool Water { get; set; }

		public WallType Walls { get; set; }

		public Slot Portal { get; set; }

		public List<ExitNode> ExitNodes { get; private set; }

		public List<Slot> SideFourNodes { get; private set; }
		public List<Slot> SideEightNodes { get; private set; }

		public Slot Top => GetRelative(Vector2Int.up);
		public Slot TopRight => GetRelative(new Vector2Int(1, 1));
		public Slot Right => GetRelative(Vector2Int.right);
		public Slot BottomRight => GetRelative(new Vector2Int(1, -1));
		public Slot Bottom => GetRelative(Vector2Int.down);
		public Slot BottomLeft => GetRelative(new Vector2Int(-1, -1));
		public Slot Left => GetRelative(Vector2Int.left);
		public Slot TopLeft => GetRelative(new Vector2Int(-1, 1));

		public bool IsTop()
		{
			// True on the matrix's top row, or when the cell above holds no slot (a gap in the
			// layout).
			if (Position.y == Field.Size.y - 1) return true;
			return GetRelative(Vector2Int.up) == null;
		}

		public bool IsEmpty()
		{
			return Element == null && Floor == null;
		}

		public bool HasAWall(WallType wall)
		{
			return (Walls & wall) != 0;
		}

		public bool HasAWallWithSlot(Slot slot)
		{
			// Only the sign of each axis is checked, and x is tested first, so a diagonal
			// neighbour is judged by the horizontal wall alone.
			var delta = slot.Position - Position;

			if (delta.x > 0)
				return HasAWall(WallType.Right);
			if (delta.x < 0)
				return HasAWall(WallType.Left);
			// Upward in the field means y grows here, and a wall on either cell's facing side
			// blocks it.
			if (delta.y > 0)
				return HasAWall(WallType.Top) || slot.HasAWall(WallType.Bottom);
			if (delta.y < 0)
				return HasAWall(WallType.Bottom);

			return false;
		}

		public Slot GetRelative(Vector2Int delta)
		{
			var newPos = Position + delta;
			// Out-of-range positions give null instead of throwing; in-range gaps in the layout
			// may also be null.
			if (Utils.VectorWithinBounds(newPos, Vector2Int.zero, Field.Size))
				return Field[newPos];

			return null;
		}

		public void SwapElement(Slot secondSlot)
		{
			var firstElement = Element;
			SetElement(secondSlot.Element);
			secondSlot.SetElement(firstElement);
		}

		public void SetElement(IElement element)
		{
			Element = element;
			if (Element != null)
				element.Slot = this;
		}

		public void SetFloor(IFloor floor)
		{
			Floor = floor;
			if (floor != null)
				floor.Slot = this;
		}

		public Slot GetNearest(Vector2Int direction, bool ignoreWater = false)
		{
			// Steps past null gaps and, if asked, water cells until a slot or the edge; e.g. going
			// down from y=5 over a gap at y=4 returns the slot at y=3.
			var tempPos = Position;

			while (true)
			{
				tempPos += direction;

				if (!Utils.VectorWithinBounds(tempPos, Vector2Int.zero, Field.Size))
					return null;

				if (Field[tempPos] != null)
				{
					if (ignoreWater && Field[tempPos].Water)
						continue;
					return Field[tempPos];
				}
			}
		}

		#region Falling

		private float _fallLockingTime;
		private int _fallLockingCounter;

		/// <summary>
		/// Locked while any counted lock is unreleased or the timed lock still has time left.
		/// </summary>
		public bool LockedForFall => _fallLockingCounter > 0 || _fallLockingTime > 0;

		public void LockFall(float time)
		{
			// Keeps the longer lock: locking for 0.5 while 1.0 remains leaves 1.0.
			_fallLockingTime = Math.Max(time, _fallLockingTime);
		}

		public void LockFall()
		{
			++_fallLockingCounter;
		}

		public void ReleaseFall()
		{
			// Pairs with the parameterless LockFall; the slot stays locked until every counted
			// lock is released.
			--_fallLockingCounter;
		}

		public void TakeLockingTime(float time)
		{
			// Counts the timer down by the elapsed time, clamping at zero.
			if (_fallLockingTime > 0)
				_fallLockingTime = Math.Max(0, _fallLockingTime - time);
		}

		#endregion

		#region Exit nodes

		public void UpdateSideNodes()
		{
			var sideCells = new[]
			{
				Top,
				TopRight,
				Right,
				BottomRight,
				Bottom,
				BottomLeft,
				Left,
				TopLeft
			};

			SideEightNodes = sideCells.Where(slot => slot != null).ToList();

			// A Manhattan distance below 2 keeps only the orthogonal neighbours.
			SideFourNodes = SideEightNodes.Where(slot => 
				Math.Abs(slot.Position.x - Position.x) + Math.Abs(slot.Position.y - Position.y) < 2).ToList();
		}

		public void UpdateExitNodes()
		{
			// Rebuilt from scratch in this order: straight down, bottom-right, bottom-left, then
			// portal.
			ExitNodes.Clear();

			// Add primary exit node
			if (!Closed && !HasAWall(WallType.Bottom))
			{
				// Falls straight through water cells to the first non-water slot below.
				var below = GetNearest(Vector2Int.down, true);
				if (below != null)
					ExitNodes.Add(new ExitNode(below, ExitNodeType.Primary));
			}

			// Add right side node
			var bottomRight = BottomRight;
			// Diagonal exits ignore Closed and walls, and are dropped only when the neighbour is
			// missing or is water.
			if (bottomRight != null && !bottomRight.Water)
				ExitNodes.Add(new ExitNode(bottomRight, ExitNodeType.Side));

			// Add left side node
			var bottomLeft = BottomLeft;
			if (bottomLeft != null && !bottomLeft.Water)
				ExitNodes.Add(new ExitNode(bottomLeft, ExitNodeType.Side));

			// Add portal exit node
			if (Portal != null)
				ExitNodes.Add(new ExitNode(Portal, ExitNodeType.Portal));
		}

		#endregion
	}
}
