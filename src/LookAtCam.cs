using UnityEngine;

public class LookAtCam : MonoBehaviour
{
    private Transform cam;
    void Update()
    {
        // Camera.current can be null outside rendering; the label then keeps its last rotation.
        if (Camera.current == null)
        {
            return;
        }
        cam = Camera.current.transform;
        // Copying the camera rotation keeps the label facing parallel to the view plane.
        transform.rotation = cam.rotation;
    }
}
