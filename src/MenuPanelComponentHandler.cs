/*
 * Menu entry that opens its target panel and then toggles the menu through MenuController, which
 * hides the menu when it was open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanelComponentHandler : MonoBehaviour
{
    public Button button;
    public BasePanelController panelToOpen;
    private MenuController menuController;

    private void Start()
    {
        menuController = FindObjectOfType<MenuController>();
        button.onClick.AddListener(() => OnClickedButton());
    }

    public void OnClickedButton()
    {
        panelToOpen.OpenPanel();
        menuController.OnNavigationButtonClicked();
    }
}
