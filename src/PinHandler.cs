/*
 * Toggles whether a settings panel is pinned. Each pin button flips the state, shows or hides the
 * pinned panel and swaps the icon on all buttons. It also routes setting changes between the main
 * visual settings panel and the pinned copy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PinHandler : MonoBehaviour
{
    public bool isPinned;
    public GameObject panelToPin;
    public Sprite pinnedIcon;
    public Sprite unpinnedImage;
    public List<Button> pinButtons;
    public VSPinnedPanelController pinnedPanel;
    public VisualSettingsPanelController mainPanel;

    public void Awake()
    {
        foreach (Button button in pinButtons)
        {
            button.onClick.AddListener(SwitchPinState);
        }
    }

    public void SwitchPinState()
    {
        isPinned = !isPinned;
        panelToPin.SetActive(isPinned);
        Sprite imageToSet = null;

        if (isPinned) imageToSet = pinnedIcon;
        if (!isPinned) imageToSet = unpinnedImage;
        UpdateIcons(imageToSet);
    }

    private void UpdateIcons(Sprite imageToSet)
    {
        foreach (Button button in pinButtons)
        {
            button.GetComponent<Image>().sprite = imageToSet;
        }
    }

    public void NotifySettingChanged(Enums.ModifiedPanel modifiedPanel)
    {
        // A change from the main panel refreshes the pinned copy when it is pinned. Any other
        // case, including a main-panel change while unpinned, refreshes the main panel only if it
        // is open.
        if (modifiedPanel == Enums.ModifiedPanel.MainPanel && pinnedPanel.isPinned == true)
        {
            pinnedPanel.UpdateSettings();
        } else
        {
            if(mainPanel.IsOpen == true)
            {
                mainPanel.UpdateSettings();
            }
        }
    }
}
