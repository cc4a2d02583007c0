/*
 * Keeps the registered subpanels so that one header click is broadcast to all of them. Every
 * subpanel with showOrder 1 starts active and the rest start hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubpanelController : MonoBehaviour
{
    private List<Subpanel> subpanels = new List<Subpanel>();
    public void SubscribeToController(Subpanel subpanel)
    {
        subpanels.Add(subpanel);
        // The lambda captures this subpanel's header and passes it to the broadcast.
        subpanel.header.onClick.AddListener(() => OnSubpanelHeaderClicked(subpanel.header));
        if (subpanel.showOrder == 1)
        {
            subpanel.Activate();
        }
        else
        {
            subpanel.Deactivate();
        }
    }

    private void OnSubpanelHeaderClicked(Button button)
    {
        foreach (Subpanel subpanel in subpanels)
        {
            subpanel.SubpanelHeaderClicked(button);
        }
    }
}
