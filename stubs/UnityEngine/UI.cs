// Stand-in for the Unity engine: the UI components that the scripts set and read. Nothing is drawn;
// the host reads them to show the screen, and clicks a Button or Toggle for the player.
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        // Raises onValueChanged whenever it changes, also when a script sets it.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float min, max = 1, current;

        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }

        // Held within minValue..maxValue; raises onValueChanged when it changes.
        public float value
        {
            get => current;
            set
            {
                float held = value < min ? min : value > max ? max : value;
                if (held == current)
                    return;
                current = held;
                onValueChanged.Invoke(held);
            }
        }
    }
}
