/*
 * Launch menu that loads scene 1 for PC, or stores a VR skybox theme chosen from the environment
 * dropdown and then loads scene 2.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LaunchController : MonoBehaviour
{
    public TMP_Dropdown environmentDropdown;

    public void OnPCButtonClicked()
    {
        SceneManager.LoadScene(1);
    }

    public void OnVRButtonClicked()
    {
        string value = environmentDropdown.options[environmentDropdown.value].text;

        // Text matching none of these cases leaves the previously stored theme unchanged.
        if (value == "Desert-like") Settings.currentVRSkyboxTheme = "desert";
        else if (value.Contains("Pink")) Settings.currentVRSkyboxTheme = "pink_wireframe";
        else if (value.Contains("Blue")) Settings.currentVRSkyboxTheme = "blue_wireframe";

        SceneManager.LoadScene(2);
    }
}
