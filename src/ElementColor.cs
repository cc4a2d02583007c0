/*
 * Applies one named UI colour to a list of GameObjects. InitializeUpdater picks a strategy from
 * the element type: a button's normal colour, its pressed colour, or an Image colour otherwise.
 * UpdateElements then runs that strategy on every non-null element. Each strategy catches a
 * NullReferenceException while reaching the component and logs the object's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class ElementColor
{
    public Enums.ElementType elementType;
    public SystemColors colorName;
    public List<GameObject> elements;
    /// <summary>
    /// Unity does not serialize this field, so it stays null until InitializeUpdater is called;
    /// UpdateElements depends on that call coming first.
    /// </summary>
    private IElementUpdater elementUpdater;

    public void UpdateElements(Color color)
    {
        foreach (GameObject element in elements)
        {
            if (element != null)
            {
                elementUpdater.UpdateElement(element, color);
            }
        }
    }

    internal void InitializeUpdater()
    {
        switch (elementType)
        {
            case Enums.ElementType.NormalButton:
                elementUpdater = new ButtonNormalColorUpdater();
                break;
            case Enums.ElementType.PressedButton:
                elementUpdater = new ButtonPressedColorUpdater();
                break;
            default:
                elementUpdater = new DefaultUpdater();
                break;
        }
    }
}

public class DefaultUpdater : IElementUpdater
{
    public void UpdateElement(GameObject gameObject, Color color)
    {
        try
        {
            gameObject.GetComponent<Image>().color = color;
        } catch (NullReferenceException)
        {
            Debug.LogError("Not found Button component for " + gameObject.name);
        }
    }
}

public class ButtonNormalColorUpdater : IElementUpdater
{
    public void UpdateElement(GameObject gameObject, Color color)
    {
        try
        {
            // ColorBlock is a struct, so the copy is changed and then assigned back; editing the
            // copy alone would not reach the button.
            ColorBlock newColors = gameObject.GetComponent<Button>().colors;
            newColors.normalColor = color;
            gameObject.GetComponent<Button>().colors = newColors;
        }
        catch (NullReferenceException)
        {
            Debug.LogError("Not found Button component for " + gameObject.name);
        }
    }
}

public class ButtonPressedColorUpdater : IElementUpdater
{
    public void UpdateElement(GameObject gameObject, Color color)
    {
        try
        {
            ColorBlock newColors = gameObject.GetComponent<Button>().colors;
            newColors.pressedColor = color;
            gameObject.GetComponent<Button>().colors = newColors;
        }
        catch (NullReferenceException)
        {
            Debug.LogError("Not found Button component for " + gameObject.name);
        }
    }
}
