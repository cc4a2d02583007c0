/*
 * Keeps a panel's visibility equal to the state of the Toggle on this object, syncing once in
 * Start and again on each selection change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    public GameObject panelToShow;
    private Toggle toggle;

    private void Start()
    {
        toggle = GetComponent<Toggle>();
        OnSelectionChanged();
    }

    public void OnSelectionChanged()
    {
        panelToShow.SetActive(toggle.isOn);
    }

}
