/*
 * Panel that gathers graph loading options: a file path picked in a file browser, a colour, sizes,
 * degree-effect toggles and a layout. Create packs the controls into LoadingSettings, closes the
 * panel and hands the settings to GameManager.Load. Cancel closes the panel and clears the chosen
 * path.
 */
using Extensions;
using GracesGames.SimpleFileBrowser.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadPanelController : BasePanelController
{
    public Button createButton;
    public Button openFileBrowserButton;

    public ColorPickerController colorPicker;
    public ToggleGroup layouts;
    public Slider fontSize;
    public Slider nodeSize;
    public Toggle isNodeColorEffect;
    public Toggle isNodeSizeEffect;
    public TMP_InputField selectedFilePath;

    public override void Start() 
    {
        base.Start();
        createButton.onClick.AddListener(OnClickCreateButton);
        openFileBrowserButton.onClick.AddListener(OnClickOpenFileBrowserButton);
    }

    public void OnClickOpenFileBrowserButton()
    {
        FindObjectOfType<FileDialogManager>().OpenFileBrowser(OnFileSelected);
    }

    public void OnClickCreateButton()
    {
        LoadingSettings parameters = GetLoadingSettingsFromUI();
        // The panel is closed before loading starts, so its visibility change reaches the
        // observers first.
        ClosePanel();
        GameManager.Instance.Load(parameters);
    }

    protected override void OnCancelButtonClick()
    {
        base.OnCancelButtonClick();
        // Clearing the path means a later reopen does not reuse a file chosen in a cancelled
        // attempt.
        SetSelectedFilePath("");
    }

    private void OnFileSelected(string filePath)
    {
        SetSelectedFilePath(filePath);
    }

    private void SetSelectedFilePath(string filePath)
    {
        selectedFilePath.text = filePath;
    }

    private LoadingSettings GetLoadingSettingsFromUI()
    {
        // The layout is identified by the name of the toggle that GetSelectedToggle returns from
        // the toggle group.
        return new LoadingSettings()
        {
            filePath = selectedFilePath.text,
            fontSize = fontSize.value,
            nodeSize = nodeSize.value,
            nodeColor = colorPicker.currentColor,
            applyNodeDegreeEffectOnSize = isNodeSizeEffect.isOn,
            applyNodeDegreeEffectOnColor = isNodeColorEffect.isOn,
            layout = layouts.GetSelectedToggle().name
        };
    }
}
