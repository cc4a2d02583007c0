/*
 * Scene-wide settings singleton. The first instance to run Awake becomes Instance, and any later
 * one destroys its GameObject at once. Instance stays null until that first Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class Settings : MonoBehaviour
{
    private static Settings instance;
    public static Settings Instance { get { return instance; } }
    public float width;
    public float height;
    public float depth;
    public Color displayAreaColor;
    public int iteration = 50;
    public int nodeLimit = 100;
    public bool disableForceWhenDragging;
    public float selectedEdgeThickness;
    public Color defaultEdgeColor;
    public Color selectedEdgeColor;

    public Material lineMaterial;
    public Material vertexUnselectMaterial;
    public Material clusterMaterial;
    public float defaultEdgeThickness = 1.0f;
    public List<string> predefinedColors;
    /// <summary>
    /// Static, so a theme set in the launch scene is still there after LaunchController loads the
    /// VR scene.
    /// </summary>
    public static string currentVRSkyboxTheme;

    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
        }
    }

}
