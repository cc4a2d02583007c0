using System;
using UnityEngine;

/// <summary>
/// One named colour of the UI theme, as listed in UIColorHandler.
/// </summary>
[Serializable]
public class UIColor
{
    public SystemColors colorName;
    public Color color;
}
