/*
 * Shows a slider's current value as text on this object's TextMeshPro component.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CurrentSliderValueHandler : MonoBehaviour
{
    public Slider slider;
    TextMeshProUGUI text;
    // Start is called before the first frame update
    public void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        slider.onValueChanged.AddListener(OnSliderValueChanged);
        // Called once directly so the text shows the starting value before the slider is moved.
        OnSliderValueChanged(slider.value);
    }

    private void OnSliderValueChanged(float value)
    {
        text.text = value.ToString();
    }


}
