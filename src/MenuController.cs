/*
 * Main menu controller that toggles the menu panel from a navigation button and gates the other
 * buttons until a graph is loaded. At start the menu is hidden, Load is shown and Load New is
 * hidden. Every button in disableBeforeLoad is also made non-interactable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public GameObject menuPanel;
    public Button navigationButton;
    public Button loadNewButton;
    public Button loadButton;
    public List<GameObject> disableBeforeLoad;
    private bool isMenuPanelOpen;
    private GraphController graphController;

    void Start()
    {
        graphController = GameManager.Instance.GetGraphController();
        loadButton.gameObject.SetActive(true);
        loadNewButton.gameObject.SetActive(false);
        navigationButton.onClick.AddListener(OnNavigationButtonClicked);
        SetMenuPanelVisibility(isMenuPanelOpen);
        SetButtonsActive(false);
    }

    public void SetButtonsActive(bool isActive)
    {
        foreach (GameObject btn in disableBeforeLoad)
        {
            btn.GetComponent<Button>().interactable = isActive;
        }

        // Enabling swaps Load for Load New and flips the pin state once per call, which shows or
        // hides the pinned panel.
        if (isActive == true)
        {
            loadButton.gameObject.SetActive(false);
            loadNewButton.gameObject.SetActive(true);
            FindObjectOfType<PinHandler>().SwitchPinState();
        }
    }

    public void OnNavigationButtonClicked()
    {

        isMenuPanelOpen = !isMenuPanelOpen;
        SetMenuPanelVisibility(isMenuPanelOpen);
    }

    private void SetMenuPanelVisibility(bool isState)
    {
        menuPanel.SetActive(isState);
    }

    public void OnResetButtonClicked()
    {
        // Fetched here when Start has not run yet.
        if (graphController == null)
        {
            graphController = GameManager.Instance.GetGraphController();
        }

        graphController.ResetNetwork();
    }

}
