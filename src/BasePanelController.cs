/*
 * Base for panels that show and hide their own GameObject. Start wires the cancel button to close
 * the panel and caches the graph controller. Every open or close also reports the new state to the
 * MenuPanelObserver subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasePanelController : MonoBehaviour
{
    [HideInInspector]
    public bool IsOpen { get; private set; }
    public Button cancelButton;
    protected GameObject panel;
    protected GraphController graphController;

    public virtual void Start() 
    {
        panel = gameObject;
        cancelButton.onClick.AddListener(OnCancelButtonClick);
        graphController = GameManager.Instance.GetGraphController();
    }

    protected virtual void OnCancelButtonClick()
    {
        ClosePanel();
    }

    public virtual void OpenPanel()
    {
        IsOpen = true;
        SetPanelVisibility(IsOpen);
    }

    public void ClosePanel()
    {
        IsOpen = false;
        SetPanelVisibility(IsOpen);
    }

    protected void SetPanelVisibility(bool visibilityState)
    {
        // Panel is only assigned in Start, so this covers an open or close that comes first.
        if (panel == null)
        {
            panel = gameObject;
        }

        panel.SetActive(visibilityState);
        MenuPanelObserver.Instance.NotifyObservers(visibilityState);
    }
}
