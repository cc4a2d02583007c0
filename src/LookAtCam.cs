using UnityEngine;

public class LookAtCam : MonoBehaviour
{
    private Transform cam;
    void Update()
    {
        // Without a main camera the label keeps its last rotation.
        if (Camera.main == null)
        {
            return;
        }
        cam = Camera.main.transform;
        // Copying the camera rotation keeps the label facing parallel to the view plane.
        transform.rotation = cam.rotation;
    }
}
