/*
 * Keeps one manager alive across scene loads so that reloading the active scene can reopen the
 * load panel afterwards. Reload sets a flag before loading. SceneLoaded, which Start subscribes,
 * clears that flag and clicks LoadPanelBtn in the fresh scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadManager : MonoBehaviour
{
    private static ReloadManager instance;

    public static ReloadManager Instance
    {
        get
        {
            return instance;
        }
    }

    bool isReloading;

    void Awake()
    {
        // The copy that comes with the reloaded scene is destroyed here, so the sceneLoaded
        // subscription in Start is made only once.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;

    }

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        isReloading = false;
        SceneManager.sceneLoaded += SceneLoaded;
    }

    internal void SceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (isReloading)
        {
            isReloading = false;
            GameObject.Find("LoadPanelBtn").GetComponent<MenuPanelComponentHandler>().OnClickedButton();
        }
    }

    internal void Reload()
    {
        isReloading = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
