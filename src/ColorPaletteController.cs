/*
 * Rebuilds a legend from a colour-to-value map. Old items under this transform are destroyed, then
 * one item per entry is instantiated from a prefab, labelled with the value and tinted with the
 * colour.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ColorPaletteController : MonoBehaviour
{
    public GameObject paletteItem;

    private void ClearColorPalette()
    {
        if (transform.childCount > 0)
        {
            foreach (Transform childObject in transform)
            {
                Destroy(childObject.gameObject);
            }
        }
    }

    internal void Show(Dictionary<Color, float> colorPalette)
    {
        ClearColorPalette();

        foreach (KeyValuePair<Color, float> entry in colorPalette)
        {
            GameObject newColorPaletteItem = Instantiate(paletteItem, Vector3.zero, Quaternion.identity);
            // Values keep at most one decimal, e.g. 3.14 shows as 3.1 and 5 shows as 5.
            newColorPaletteItem.transform.GetComponentInChildren<TextMeshProUGUI>().text = string.Format("{0:0.#}", entry.Value);
            newColorPaletteItem.transform.GetComponentInChildren<Image>().color = entry.Key;
            newColorPaletteItem.transform.SetParent(transform);

            // In the VR version the item's local transform is reset after parenting, so it sits
            // flat at the parent's scale.
            if (GameManager.Instance.version == Enums.ProgramVersion.VR)
            {
                newColorPaletteItem.transform.localPosition = Vector3.zero;
                newColorPaletteItem.transform.localScale = Vector3.one;
                newColorPaletteItem.transform.localEulerAngles = Vector3.zero;
            }

        }
    }
}
