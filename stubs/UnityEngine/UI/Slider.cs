// Stand-in for Unity's UnityEngine.UI.Slider: holds a value between 0 and 1.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
