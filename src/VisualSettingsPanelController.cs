/*
 * Main-panel version of the visual-settings toggles, built on BasePanelController. Start wires the
 * toggles to handlers that update the graph or viewer and notify PinHandler tagged as MainPanel;
 * the pinned copy uses PinnedPanel for the same changes. OpenPanel loads VisualSettings once and
 * pushes its values into the toggles, which fires the handlers for any toggle whose value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisualSettingsPanelController : BasePanelController
{
    public Toggle nodeNameToggle;
    public Toggle displayFrameToggle;
    public Toggle defaultViewerToggle;
    public Toggle firstPersonViewerToggle;

    private VisualSettings visualSettings;

    private PinHandler pinHandler;

    public override void Start()
    {
        // The base setup runs before the listeners are added.
        base.Start();

        pinHandler = FindObjectOfType<PinHandler>();

        nodeNameToggle.onValueChanged.AddListener((value) =>
        {
            NodeNamesToggleValueChanged(value);
        });

        displayFrameToggle.onValueChanged.AddListener((value) =>
        {
            DisplayFrameToggleValueChanged(value);
        });


        firstPersonViewerToggle.onValueChanged.AddListener((value) =>
        {
            SwichToFirstPersonViewer(value);
        });

        defaultViewerToggle.onValueChanged.AddListener((value) =>
        {
            SwichToDefaultViewer(value);
        });

    }

    public void SwichToDefaultViewer(bool isOn)
    {
        // Reacts only when switched on, so turning the toggle off does nothing here.
        if (isOn)
        {
            GameManager.Instance.SwitchToDefaultViewer();
            defaultViewerToggle.Select();

            pinHandler.NotifySettingChanged(Enums.ModifiedPanel.MainPanel);
        }
    }

    public void SwichToFirstPersonViewer(bool isOn)
    {
        if (isOn)
        {
            GameManager.Instance.SwitchToFirstPersonViewer();
            firstPersonViewerToggle.Select();
            pinHandler.NotifySettingChanged(Enums.ModifiedPanel.MainPanel);
        }
    }

    public void NodeNamesToggleValueChanged(bool isOn)
    {
        // graphController is inherited from BasePanelController and is used directly, with no lazy
        // fetch as in the pinned panel.
        graphController.SetNodeNameVisibility(isOn);

        pinHandler.NotifySettingChanged(Enums.ModifiedPanel.MainPanel);
    }

    public void DisplayFrameToggleValueChanged(bool isOn)
    {
        graphController.SetDisplayFrameVisibility(isOn);
        pinHandler.NotifySettingChanged(Enums.ModifiedPanel.MainPanel);
    }

    public override void OpenPanel()
    {
        base.OpenPanel();

        // Settings are loaded on first open only and reused on later opens.
        if (visualSettings == null) visualSettings = GameManager.Instance.GetVisualSettings();
        UpdateSettings();
    }

    public void UpdateSettings()
    {
        nodeNameToggle.isOn = visualSettings.isNodeNameVisible;
        displayFrameToggle.isOn = visualSettings.isDisplayFrameVisible;

        // Only the matching viewer toggle is set to on. The other one is not set off here.
        if (visualSettings.currentViewer == Enums.Viewer.DEFAULT_VIEWER)
        {
            defaultViewerToggle.isOn = true;
        } else
        {
            firstPersonViewerToggle.isOn = true;
        }
    }
}
