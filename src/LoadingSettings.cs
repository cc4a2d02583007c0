/*
 * Plain container of the options read from the load panel and passed to GameManager.Load.
 */
using UnityEngine;

public class LoadingSettings
{
    public string filePath;
    public float nodeSize;
    public float fontSize;
    public Color nodeColor;
    public bool applyNodeDegreeEffectOnSize;
    public bool applyNodeDegreeEffectOnColor;
    public string layout;
}
