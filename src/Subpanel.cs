/*
 * One tab of a tabbed panel. On Start it finds the SubpanelController on its parent and registers,
 * and that controller sets its initial state from showOrder. On a header click every subpanel
 * compares the clicked button with its own header, activating on a match and deactivating
 * otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Subpanel : MonoBehaviour
{
    public Button header;
    public GameObject panel;
    public Color activeColor;
    public Color deactiveColor;
    public int showOrder;
    private bool isActive = false;
    private Image headerBackground;
    private TextMeshProUGUI headerText;
    private SubpanelController subpanelController;

    private void Start()
    {
        headerBackground = header.GetComponent<Image>();
        headerText = header.GetComponentInChildren<TextMeshProUGUI>();
        // Requires the direct parent to carry a SubpanelController.
        subpanelController = transform.parent.GetComponent<SubpanelController>();
        subpanelController.SubscribeToController(this);
    }

    internal void SubpanelHeaderClicked(Button button)
    {
        if (button == header)
        {
            Activate();
        } else
        {
            Deactivate();
        }
    }

    public void Deactivate()
    {
        SetActivation(false, deactiveColor, Color.black);
    }

    public void Activate()
    {
        // Active headers use white text, inactive ones black.
        SetActivation(true, activeColor, Color.white);
    }

    private void SetActivation(bool isActive, Color headerColor, Color headerTextColor)
    {
        headerBackground.color = headerColor;
        headerText.color = headerTextColor;
        panel.SetActive(isActive);
        this.isActive = isActive;
    }
}
