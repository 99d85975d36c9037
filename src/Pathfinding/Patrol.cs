using UnityEngine;

namespace Pathfinding {
	/** Simple patrol behavior.
	 * This script will cycle over different targets that have been specified in the #targets field.
	 *
	 * As with all other example scripts the agent must have an component implementing the IAstarAI interface
	 * attached in order for it to work.
	 *
	 * \see The Pathfinding.IAstarAI.destination property which is used to tell the AI where to move to.
	 *
	 * \ingroup movementscripts
	 */
	[UniqueComponent(tag = "ai.destination")]
    [UnityEngine.HelpURLAttribute("http://arongranberg.com/astar/docs/class_pathfinding_1_1_patrol.php")]
	public class Patrol : VersionedMonoBehaviour {
		/** List of points that the agent should move towards in order */
		public Transform[] targets;

		/** Time in seconds to wait at each target */
		public float delay;

		/** The current target index */
		int index;
		IAstarAI agent;
		/// <summary>
		/// Infinity means no wait is running. A finite value is the time at which to advance.
		/// </summary>
		float switchTime = float.PositiveInfinity;

		protected override void Awake () {
			base.Awake();
			agent = GetComponent<IAstarAI>();
		}

		void Update () {
			if (targets.Length == 0) return;

			bool search = false;

			// Note: using reachedEndOfPath and pathPending
			// instead of reachedDestination here because
			// if targets[index] is null then the destination would never be reached and the agent never starts to move to the next point
			if (agent.reachedEndOfPath && !agent.pathPending && float.IsPositiveInfinity(switchTime)) {
				// The infinity guard starts the delay only once per arrival, not again every frame
				// while the agent sits at the end.
				switchTime = Time.time + delay;
			}

			if (Time.time >= switchTime) {
				// The index is wrapped further down. For example, with 3 targets it goes 2 → 3 →
				// 0.
				index = index + 1;
				search = true;
				switchTime = float.PositiveInfinity;
			}

			// Wrapping every frame, not just on switch, also keeps the index valid if the array is
			// shortened at runtime.
			index = index % targets.Length;
			// Setting the destination every frame follows targets that move.
			agent.destination = targets[index].position;

			// A path is requested right away only when switching targets.
			if (search) agent.SearchPath();
		}
	}
}
