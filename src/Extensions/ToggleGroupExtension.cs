/*
 * Finds, among the active Toggles returned for a ToggleGroup's object and its children, the first
 * one that is on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Extensions
{
    public static class ToggleGroupExtension
    {
        public static Toggle GetSelectedToggle(this ToggleGroup toggleGroup)
        {
            var toggles = toggleGroup.gameObject.GetComponentsInChildren<Toggle>().ToList();
            Toggle result = null;
            foreach (var item in toggles)
            {
                if (item.isOn)
                {
                    result = item;
                    break;
                }
            }

            // Null when no toggle is on, or when none is found.
            return result;
        }
    }
}
