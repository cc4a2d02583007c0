/*
 * Front end for graph feedback. It shows the colour palette, writes a node's metrics into the info
 * panel, sets the protein info text and forwards the return-to-network request to GameManager.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UIController : MonoBehaviour
{
    public ColorPaletteController palette;
    public InfoPanelController infoPanel; 
    public TextMeshProUGUI proteinInfo;
    private GraphController graphController;

    private void Start()
    {
        graphController = GameManager.Instance.GetGraphController();
    }

    public void ShowColorPalette(Dictionary<Color, float> colorPalette) {
        // The palette's parent is switched on first so that the legend becomes visible.
        palette.transform.parent.gameObject.SetActive(true);
        palette.Show(colorPalette);
    }

    internal void SetNetworkParameters(string name, int nodeDegree, float betweennessCentrality, float closenessCentrality)
    {
        // Degree prints as a whole number, while centralities keep up to three decimals, e.g.
        // 0.12345 shows as 0.123 and 0.5 as 0.5.
        string text = "NODE:\t" + name +
             "\nNode Degree:\t" + string.Format("{0:0.##}", nodeDegree) +
             "\nBetweenness Centrality:\t" + string.Format("{0:0.###}", betweennessCentrality) +
             "\nCloseness Centrality:\t" + string.Format("{0:0.###}", closenessCentrality) + "\n";

        if (infoPanel.gameObject.activeInHierarchy == false)
        {
            infoPanel.gameObject.SetActive(true);
        }

        infoPanel.SetText(text);
    }

    internal void LoadProteinInfo(string info)
    {
        proteinInfo.SetText(info);
    }

    public void ReturnNetworkButton()
    {
        GameManager.Instance.ReturnNetworkView();
    }
}
