using UnityEngine;
namespace Pathfinding {
	/** Sets the destination of an AI to the position of a specified object.
	 * This component should be attached to a GameObject together with a movement script such as AIPath, RichAI or AILerp.
	 * This component will then make the AI move towards the #target set on this component.
	 *
	 * See: #Pathfinding.IAstarAI.destination
	 * See: #Pathfinding.AIPath
	 * See: #Pathfinding.RichAI
	 * See: #Pathfinding.AILerp
	 *
	 * \ingroup movementscripts
	 */
	[UniqueComponent(tag = "ai.destination")]
    [UnityEngine.HelpURLAttribute("http://arongranberg.com/astar/docs/class_pathfinding_1_1_a_i_destination_setter.php")]
	public class AIDestinationSetter : VersionedMonoBehaviour {
		/** The object that the AI should move to */
		public Transform target;
		IAstarAI ai;

		void OnEnable () {
			// The AI is looked up only on enable. A movement script added later is not found until
			// the component is re-enabled.
			ai = GetComponent<IAstarAI>();
			// Update the destination right before searching for a path as well.
			// This is enough in theory, but this script will also update the destination every
			// frame as the destination is used for debugging and may be used for other things by other
			// scripts as well. So it makes sense that it is up to date every frame.
			if (ai != null) ai.onSearchPath += Update;
		}

		void OnDisable () {
			// Each OnEnable adds one subscription. Removing it here keeps repeated enables from
			// stacking duplicate handlers.
			if (ai != null) ai.onSearchPath -= Update;
		}

		/** Updates the AI's destination every frame */
		void Update () {
			// With no target, the destination keeps its last value instead of being cleared.
			if (target != null && ai != null) ai.destination = target.position;
		}
	}
}
