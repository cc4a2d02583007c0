/*
 * Wraps one renderer's material so a vertex can change its emission color, swap materials and
 * return to its originals. The material present at construction is kept as the default, and a
 * default emission color is remembered for later restores.
 */
using UnityEngine;

public class VertexMaterialHandler
{
    Renderer renderer;

    readonly Material defaultMaterial;

    Color defaultColor;

    Color defaultEmmisionColor;

    public VertexMaterialHandler(Renderer renderer)
    {
        this.renderer = renderer;
        // Taken once at construction, so LoadDefaultMaterial restores the material the renderer
        // had at that moment.
        this.defaultMaterial = renderer.material;
    }

    public void SetCurrentAsDefaultColor()
    {
        defaultColor = renderer.material.color;
    }

    public void SetEmmissionColor(Color color)
    {
        // Writes the "_EmissionColor" shader property on the renderer's current material, which
        // must expose that property to have an effect.
        renderer.material.SetColor("_EmissionColor", color);
    }

    public void LoadDefaultEmissionColor()
    {
        SetEmmissionColor(defaultEmmisionColor);
    }

    /// <summary>
    /// Records the color as the restore point and applies it immediately.
    /// </summary>
    public void SetDefaultEmmissionColor(Color nodeColor)
    {
        this.defaultEmmisionColor = nodeColor;
        SetEmmissionColor(nodeColor);
    }

    public void LoadDefaultMaterial()
    {
        renderer.material = defaultMaterial;
    }

    public Color GetCurrentEmissionColor()
    {
        return renderer.material.GetColor("_EmissionColor");
    }
    public void ChangeMaterial(Material material)
    {
        renderer.material = material;
    }

    public void IncreaseTransparency()
    {
        // Sets the main "_Color" to the stored default emission color's RGB with alpha 0.5, so it
        // requires SetDefaultEmmissionColor to have been called.
        renderer.material.SetColor("_Color", new Color(defaultEmmisionColor.r, defaultEmmisionColor.g, defaultEmmisionColor.b, 0.5f));
    }

}
