/*
 * Editor-time colour theme. Whenever inspector values change, each element group that has elements
 * gets its updater built and is recoloured with the matching named colour.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteAlways]
public class UIColorHandler : MonoBehaviour
{
    public List<UIColor> availableColors;
    public List<ElementColor> elementColors;

    private void OnValidate()
    {
        // Nothing is applied while either list is empty.
        if (availableColors.Count == 0 || elementColors.Count == 0) return;

        foreach (ElementColor entry in elementColors)
        {
            // An entry whose colour is not in availableColors is skipped.
            if (entry.elements.Count != 0 && availableColors.Exists(x => x.colorName == entry.colorName))
            {
                // Rebuilt on each pass, since the updater is not kept by serialization.
                entry.InitializeUpdater();
                entry.UpdateElements(GetColor(entry.colorName));
            }
        }
    }

    private Color GetColor(SystemColors colorName)
    {
        return availableColors.Find(x => x.colorName == colorName).color;
    }
}
