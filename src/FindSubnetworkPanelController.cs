/*
 * Panel for choosing nodes in a multiselection list, by hand or from a file, and asking the graph
 * controller for a subnetwork around them. Start wires the buttons and fills the list with the
 * graph's vertex names. It also hides the iteration slider and colour picker, which the algorithm
 * dropdown shows only for "Random Walk". Find reads the selected names, the algorithm text, the
 * slider value and the picked colour, then closes the panel. Mark only highlights the current
 * selection in the graph.
 */
using GracesGames.SimpleFileBrowser.Scripts;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FindSubnetworkPanelController : BasePanelController
{
    public Button findButton;
    public Button selectFromFileButton;
    public Button markSelectionsButton;
    public MultiselectionList multiselectionList;
    public TMP_Dropdown subnetworkAlgDropdown;
    public Slider iterationSlider;
    public ColorPickerController colorPicker;

    public override void Start()
    {
        base.Start();

        findButton.onClick.AddListener(OnFindButtonClicked);
        selectFromFileButton.onClick.AddListener(OnSelectFromFileClicked);
        markSelectionsButton.onClick.AddListener(OnMarkSelectionClicked);
        subnetworkAlgDropdown.onValueChanged.AddListener(delegate { OnSubnetworkAlgSelectionChanged(subnetworkAlgDropdown); });

        LoadNodeOptions(graphController.GetGraph3D().GetVertexNames());

        colorPicker.gameObject.SetActive(false);
        iterationSlider.gameObject.SetActive(false);
    }

    public void OnFindButtonClicked()
    {
        List<string> selectedOptionsData = multiselectionList.GetSelectedOptionsData();

        // With nothing selected the panel stays open and nothing is sent.
        if (selectedOptionsData.Count == 0) {
            return;
        }

        string selectedSubnetworkAlg = subnetworkAlgDropdown.options[subnetworkAlgDropdown.value].text;
        // The slider value is truncated toward zero, e.g. 12.8 gives 12.
        int iterations = (int)iterationSlider.value;
        Color currentColor = colorPicker.currentColor;

        graphController.ShowSubnetwork(selectedOptionsData, selectedSubnetworkAlg, iterations, currentColor);
        ClosePanel();
    }

    public void LoadNodeOptions(List<string> nodeNames)
    {
        multiselectionList.SpawnOptions(nodeNames);
    }

    public void MarkSelections(string path)
    {
        File file = new File(path, true, new char[] { ';' });
        // If the file fails to load, the current selection is left unchanged.
        if (!file.Load())
            return;

        foreach (string line in file.GetLines())
        {
            // Each line is split on commas, so a line such as A,B,C yields three node names; every
            // line is passed to Select in turn.
            string[] nodeNames = line.Split(',');
            multiselectionList.Select(nodeNames.ToList());
        }
    }

    public void OnSelectFromFileClicked()
    {
        FindObjectOfType<FileDialogManager>().OpenFileBrowser(MarkSelections);
    }

    public void OnSubnetworkAlgSelectionChanged(TMP_Dropdown dropDown)
    {
        if (subnetworkAlgDropdown.options[subnetworkAlgDropdown.value].text == "Random Walk")
        {
            iterationSlider.gameObject.SetActive(true);
            colorPicker.gameObject.SetActive(true);
        } else {
            iterationSlider.gameObject.SetActive(false);
            colorPicker.gameObject.SetActive(false);
        }
    }

    private void OnMarkSelectionClicked()
    {
        graphController.MarkInGraph(multiselectionList.GetSelectedOptionsData());
    }
}
