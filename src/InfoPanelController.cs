/*
 * Panel that shows a block of text, replacing the previous text on each SetText call.
 */
using TMPro;
using UnityEngine;

public class InfoPanelController : BasePanelController
{
    public TextMeshProUGUI infoText;

    public void SetText(string text)
    {
        infoText.SetText(text);
    }
}
