// Stand-in for TextMeshPro: text components (3D and UI), the input field and the dropdown.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        /// <summary>
        /// This is a plain field here. In TextMeshPro, text is a property whose setter also marks
        /// the mesh and layout for rebuilding.
        /// </summary>
        public string text = "";
        public float fontSize = 36f;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        private string current = "";

        public string text
        {
            get { return current; }
            set
            {
                string v = value ?? "";
                if (current == v)
                {
                    return;
                }
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public TMP_Text captionText;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        private int current;

        /// <summary>Kept within the options; a change refreshes the caption and fires onValueChanged.</summary>
        public int value
        {
            get { return current; }
            set
            {
                int v = value < 0 ? 0 : value > options.Count - 1 ? options.Count - 1 : value;
                if (current == v)
                {
                    return;
                }
                current = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                // Only the caption text is set. TextMeshPro's RefreshShownValue also updates the
                // caption image, which this stub lacks.
                captionText.text = current >= 0 && current < options.Count ? options[current].text : "";
            }
        }
    }
}
