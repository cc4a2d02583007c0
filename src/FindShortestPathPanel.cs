/*
 * Panel for picking a start and end node from two dropdowns filled with the graph's vertex names.
 * The Find button passes both names to the graph controller and then closes the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FindShortestPathPanel : BasePanelController
{
    public Button findButton;
    public TMP_Dropdown startNodeDropdown;
    public TMP_Dropdown endNodeDropdown;

    public override void Start()
    {
        // Base Start must run first, since it sets the graphController used on the next line.
        base.Start();
        LoadOptions(graphController.GetGraph3D().GetVertexNames());
        findButton.onClick.AddListener(OnFindButtonClicked);
    }

    public void LoadOptions(List<string> nodeNames)
    {
        startNodeDropdown.options.Clear();
        endNodeDropdown.options.Clear();

        foreach(string name in nodeNames)
        {
            startNodeDropdown.options.Add(new TMP_Dropdown.OptionData() { text = name});
            endNodeDropdown.options.Add(new TMP_Dropdown.OptionData() { text = name});
        }

        // Both dropdowns reset to the first name, and RefreshShownValue updates the visible
        // caption after the options list was edited directly.
        startNodeDropdown.value = 0;
        endNodeDropdown.value = 0;

        startNodeDropdown.RefreshShownValue();
        endNodeDropdown.RefreshShownValue();
    }

    public void OnFindButtonClicked()
    {
        string startNodeName = startNodeDropdown.options[startNodeDropdown.value].text;
        string endNodeName = endNodeDropdown.options[endNodeDropdown.value].text;

        if (!string.IsNullOrEmpty(startNodeName) && !string.IsNullOrEmpty(endNodeName))
        {
            graphController.FindShortestPath(startNodeName, endNodeName);
        }

        ClosePanel();
    }
}
