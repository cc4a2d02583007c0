/*
 * Drives a colour picker that starts hidden, mirrors each picked colour into a preview image and
 * currentColor, and reopens seeded with the last stored colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPickerController : MonoBehaviour
{
    public ColorPicker pickerMain;
    public Color currentColor;
    
    public Image pickerMainColorImage;
    

    // Start is called before the first frame update
    void Start()
    {
        pickerMain.gameObject.SetActive(false);
        // Both the preview image and currentColor follow every change the picker reports.
        pickerMain.onValueChanged.AddListener(delegate (Color color)
        {
            pickerMainColorImage.color = color;
            currentColor = color;
            
        });
    }

   public void OnClickColorImage()
    {
        pickerMain.gameObject.SetActive(true);
        // Seeds the picker with the colour last stored, so reopening continues from the previous
        // choice.
        pickerMain.CurrentColor = currentColor;
    }

    public void OnClickedCloseButton(GameObject panel)
    {
        panel.SetActive(false);
    }
    
    
}
