// Stand-in for Unity's UI components (UnityEngine.UI.dll): they hold their state; the example shows it.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    // Keeps its value within 0..maxValue.
    public class Slider : Behaviour
    {
        float max = 1f, current;

        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = current; }
        }

        public float value
        {
            get { return current; }
            set { current = System.Math.Clamp(value, 0f, max); }
        }
    }
}
