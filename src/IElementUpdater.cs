/*
 * Contract that takes a GameObject and a Color to update that element.
 */
using UnityEngine;

public interface IElementUpdater
{
    void UpdateElement(GameObject gameObject, Color color);
}
