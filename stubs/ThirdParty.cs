// Stand-ins for the third-party assets the scripts call: an HSV colour picker (ColorPicker), a
// file browser (GracesGames SimpleFileBrowser's FileDialogManager) and a VR controller's pointer
// (ReticlePoser).
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>Setting CurrentColor fires onValueChanged.</summary>
public class ColorPicker : MonoBehaviour
{
    public UnityEvent<Color> onValueChanged = new UnityEvent<Color>();
    private Color current = Color.white;

    public Color CurrentColor
    {
        get { return current; }
        set
        {
            current = value;
            onValueChanged.Invoke(value);
        }
    }
}

/// <summary>Each frame casts a ray along its forward and reports the object hit, or that none was.</summary>
public class ReticlePoser : MonoBehaviour
{
    public event Action<GameObject> OnHitObject;
    public event Action OnNotHitObject;

    private void Update()
    {
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out RaycastHit hit))
        {
            OnHitObject?.Invoke(hit.transform.gameObject);
        }
        else
        {
            OnNotHitObject?.Invoke();
        }
    }
}

namespace GracesGames.SimpleFileBrowser.Scripts
{
    /// <summary>Opens a browser; the host answers with a path, handed on when that file exists.</summary>
    public class FileDialogManager : MonoBehaviour
    {
        private Action<string> onFileSelect;

        public bool IsOpen => onFileSelect != null;

        public void OpenFileBrowser(Action<string> onFileSelect)
        {
            this.onFileSelect = onFileSelect;
        }

        public void SelectFile(string path)
        {
            Action<string> callback = onFileSelect;
            onFileSelect = null;
            if (callback != null && System.IO.File.Exists(path))
            {
                callback(path);
            }
        }
    }
}
