// Stand-in for UnityEngine.UI: Graphic, Image, Selectable, Button, Toggle, ToggleGroup and Slider.
// Values fire onValueChanged only when they change; nothing is drawn.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor;
        public Color pressedColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, pressedColor = Color.gray };

        /// <summary>Gives the control the UI focus; there is no focus to show here.</summary>
        public void Select()
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Turning a toggle of the group on turns the group's other toggles off.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        internal void NotifyToggleOn(Toggle toggle)
        {
            // This scans every toggle in the scene for ones in this group. Unity's ToggleGroup
            // instead keeps a list of the toggles registered with it.
            foreach (Toggle other in Engine.SceneObjects.SelectMany(o => o.GetComponents<Toggle>()).ToList())
            {
                if (other != toggle && other.group == this && other.isOn)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class Toggle : Selectable
    {
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool value;

        public bool isOn
        {
            get { return value; }
            set
            {
                // Any toggle may switch off here. Unity keeps a group's last toggle on unless
                // allowSwitchOff is set.
                if (this.value == value)
                {
                    return;
                }
                this.value = value;
                if (value && group != null)
                {
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float current;

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                {
                    v = (float)System.Math.Round(v);
                }
                if (current == v)
                {
                    return;
                }
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
