// Stand-in for Unity's UI (UnityEngine.UI), not its source: the values the scripts set and the host shows.
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(0, 0, 0, 1);
    }

    public class Slider : Component
    {
        public Action<float> onValueChanged;
        float current;

        // Setting the value calls the listener that the scene wires to it.
        public float value
        {
            get { return current; }
            set
            {
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}
