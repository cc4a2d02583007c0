/*
 * Shows or hides a target object on each button click, starting expanded. The icon shows the
 * shrink sprite while expanded and the expand sprite while hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShrinkExpandHandler : MonoBehaviour
{
    public Image iconToSet;
    public Sprite shrinkIcon;
    public Sprite expandIcon;
    public GameObject gmo;
    private bool isExpanded = true;

    private void Start()
    {
        isExpanded = true;
        Expand();
    }

    public void OnButtonClicked()
    {
        SwitchState();
    }

    private void SwitchState()
    {
        isExpanded = !isExpanded;
        if (isExpanded == true)
        {
            Expand();
        }
        else
        {
            Shrink();
        }
    }

    private void Expand()
    {
        // Both methods rely on isExpanded being set before they are called.
        gmo.SetActive(isExpanded);
        iconToSet.sprite = shrinkIcon;
    }

    private void Shrink()
    {
        gmo.SetActive(isExpanded);
        iconToSet.sprite = expandIcon;
    }
}
