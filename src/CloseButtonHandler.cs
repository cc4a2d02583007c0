/*
 * Hides a chosen GameObject when its close handler is invoked.
 */
using UnityEngine;

public class CloseButtonHandler : MonoBehaviour
{
    public GameObject objectToDisable;
    public void OnClickCloseButton()
    {
        objectToDisable.SetActive(false);

    }
}
