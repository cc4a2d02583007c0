/*
 * Drives the VR side panel: a button toggles the network view panel and its label, and a dropdown
 * filled with node names lets the user ask GameManager to load a protein model for the chosen
 * name.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class VR_UIController : MonoBehaviour
{
    public GameObject networkViewPanel;
    public TextMeshProUGUI showHideButtonText;
    public TMP_Dropdown proteinViewDropdown;
    /// <summary>
    /// The label names the next action, so it reads "Hide Panel" just after the panel is shown.
    /// </summary>
    public void ShowHidePanelButton()
    {
        bool isPanelShown = networkViewPanel.activeInHierarchy;
        networkViewPanel.SetActive(!isPanelShown);
        if (!isPanelShown) showHideButtonText.SetText("Hide Panel");
        else showHideButtonText.SetText("Show Panel");
    }

    /// <summary>
    /// Replaces every option with the given names and selects the first one. RefreshShownValue
    /// updates the visible caption, which would otherwise keep showing the old text.
    /// </summary>
    internal void LoadPreteinViewOptions(List<string> nodeNames)
    {
        proteinViewDropdown.options.Clear();

        foreach (string name in nodeNames)
        {
            proteinViewDropdown.options.Add(new TMP_Dropdown.OptionData() { text = name });
        }

        proteinViewDropdown.value = 0;
        proteinViewDropdown.RefreshShownValue();
    }

    public void ProteinViewButton()
    {
        // Reads the selected option's text, so options must have been loaded first. Empty names
        // are ignored.
        string nodeName = proteinViewDropdown.options[proteinViewDropdown.value].text;
        if (!string.IsNullOrEmpty(nodeName))
        {
            GameManager.Instance.LoadProteinModel(nodeName);
        }
    }
}
