/*
 * Applies a named sky theme by enabling its base object and selecting one GradientSkyCamera
 * component on the main camera.
 */
using System.Collections.Generic;
using Talteto;
using UnityEngine;

[System.Serializable]
public class SkyboxTheme
{
    public string name;
    public GameObject baseObject;
    public int skyboxIndex;
}

public class VR_SkyboxHandler : MonoBehaviour
{
    public List<SkyboxTheme> themes;

    public string currentThemeName;
    // Start is called before the first frame update
    void Start()
    {
        // The inspector's default theme is applied only when Settings holds no saved VR theme
        // name.
        if (string.IsNullOrEmpty(Settings.currentVRSkyboxTheme))
            SetSkybox(currentThemeName);
    }

    public void SetSkybox(string name)
    {
        // Find returns null when no theme has this name, and the next line then throws.
        SkyboxTheme theme = themes.Find(x => x.name == name);

        // Themes or cameras enabled earlier are not turned off here.
        theme.baseObject.SetActive(true);
        // skyboxIndex selects among the main camera's GradientSkyCamera components in their
        // component order, so it must be below that count.
        GradientSkyCamera gradientSkyCamera = Camera.main.GetComponents<GradientSkyCamera>()[theme.skyboxIndex];
        gradientSkyCamera.enabled = true;
    }
}
