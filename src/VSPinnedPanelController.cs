/*
 * Pinned copy of the visual-settings toggles. Start wires each toggle to a handler that updates
 * the graph or viewer through GameManager and reports the change to PinHandler tagged as
 * PinnedPanel. OnEnable marks the panel pinned and copies VisualSettings into the toggles. Setting
 * isOn fires onValueChanged when the value changes, so after Start has run, each re-enable can
 * re-run those handlers. On the very first enable, OnEnable runs before Start, so the toggles are
 * set with no listeners attached yet.
 */
using UnityEngine;
using UnityEngine.UI;


public class VSPinnedPanelController : MonoBehaviour
{
    public Toggle nodeNameToggle;
    public Toggle displayFrameToggle;
    public Toggle defaultViewerToggle;
    public Toggle firstPersonViewerToggle;
    /// <summary>
    /// True while this panel is active and false while disabled, set in OnEnable and OnDisable.
    /// </summary>
    public bool isPinned;

    private VisualSettings visualSettings;
    private GraphController graphController;
    private PinHandler pinHandler;
    public void Start()
    {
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


    /// <summary>
    /// Acts only when switched on, so switching off is ignored; the two viewer handlers each react
    /// only to their own toggle turning on.
    /// </summary>
    public void SwichToDefaultViewer(bool isOn)
    {
        if (isOn)
        {
            GameManager.Instance.SwitchToDefaultViewer();
            // Select gives the toggle UI focus after the change.
            defaultViewerToggle.Select();

            pinHandler.NotifySettingChanged(Enums.ModifiedPanel.PinnedPanel);
        }
    }

    public void SwichToFirstPersonViewer(bool isOn)
    {
        if (isOn)
        {
            GameManager.Instance.SwitchToFirstPersonViewer();
            firstPersonViewerToggle.Select();

            pinHandler.NotifySettingChanged(Enums.ModifiedPanel.PinnedPanel);
        }
    }
    public void NodeNamesToggleValueChanged(bool isOn)
    {
        // The graph controller is fetched on first use rather than in Start.
        if (graphController == null) GetGraphController();

        // Passes the toggle's current state, which equals isOn at this point. Unlike the viewer
        // handlers, this also runs when the toggle is turned off.
        graphController.SetNodeNameVisibility(nodeNameToggle.isOn);
        pinHandler.NotifySettingChanged(Enums.ModifiedPanel.PinnedPanel);
        if (isOn) nodeNameToggle.Select();
    }

    public void DisplayFrameToggleValueChanged(bool isOn)
    {
        if (graphController == null) GetGraphController();

        graphController.SetDisplayFrameVisibility(displayFrameToggle.isOn);
        pinHandler.NotifySettingChanged(Enums.ModifiedPanel.PinnedPanel);
        if (isOn) displayFrameToggle.Select();
    }



    public void OnEnable()
    {
        isPinned = true;

        // VisualSettings is fetched once and then reused, so UpdateSettings always reads the same
        // settings object.
        if (visualSettings == null) GetVisualSetting();

        UpdateSettings();
    }

    public void OnDisable()
    {
        isPinned = false;
    }
    public void UpdateSettings()
    {
        nodeNameToggle.isOn = visualSettings.isNodeNameVisible;
        displayFrameToggle.isOn = visualSettings.isDisplayFrameVisible;

        // Only the matching viewer toggle is set on. The other one is not set off here.
        if (visualSettings.currentViewer == Enums.Viewer.DEFAULT_VIEWER)
        {
            defaultViewerToggle.isOn = true;
        }
        else
        {
            firstPersonViewerToggle.isOn = true;
        }
    }

    private void GetVisualSetting()
    {
        visualSettings = GameManager.Instance.GetVisualSettings();
    }
    private void GetGraphController()
    {
        graphController = GameManager.Instance.GetGraphController();
    }
}
