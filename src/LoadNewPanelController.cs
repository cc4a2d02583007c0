/*
 * Confirmation panel whose Yes button asks ReloadManager to reload, while Cancel only closes it
 * through the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadNewPanelController : BasePanelController
{
    public Button yesButton;

    public override void Start()
    {
        base.Start();
        yesButton.onClick.AddListener(OnYesButtonClicked);
    }

    private void OnYesButtonClicked()
    {
        ReloadManager.Instance.Reload();
    }
}
