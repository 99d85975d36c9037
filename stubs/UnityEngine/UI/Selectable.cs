// Stand-in for Unity's UnityEngine.UI.Selectable: holds whether it is interactable.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}
