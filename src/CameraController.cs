/*
 * Moves the camera from keyboard, scroll-wheel and left-drag mouse input, and pauses all of it
 * while a menu panel is open, which it learns by subscribing to MenuPanelObserver at start. Each
 * frame Update pans in the camera's own plane, zooms along its forward axis, and orbits a scene
 * object while the left button is held. FindAt separately turns a screen point into the object hit
 * by a ray from the main camera.
 */
using UnityEngine;

public class CameraController : MonoBehaviour, IMenuPanelObserver
{
    [Range(1, 30)]
    public float speed = 10f;
    public float rotationSpeed = 50f;
    [Range(1, 20)]
    public float rotationSensitivity = 10f;
    [Range(10, 50)]
    public float zoomSensitivity = 50f;
    [Range(1, 20)]
    public float sensitivity = 10f;


    private bool isRotating;
    [HideInInspector] public bool CanRotate = true;
    private bool isInteractionEnabled = true;

    
    private void Start()
    {
        MenuPanelObserver.Instance.Subscribe(this);
    }

    private void Update()
    {
        // Nothing moves until the network has loaded, or while a menu panel has switched
        // interaction off.
        if(!GameManager.Instance.isNetworkLoaded || !isInteractionEnabled)
        {
            return;
        }

        MoveXY();
        ZoomInOut();
        
        // isRotating stays true from the frame the left button goes down until the frame it comes
        // up, so the orbit keeps running between those frames.
        if (Input.GetMouseButtonDown(0))
        {
            isRotating = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isRotating = false;
        }

        if( isRotating && CanRotate)
        {
            
            Rotate();
        }

    }

    private void Rotate()
    {
        GameObject parent;
        // The orbit pivot is looked up by name on every rotating frame and depends on the current
        // view.
        if(GameManager.Instance.currentView == Enums.View.NETWORK_VIEW) 
        {
            parent = GameObject.Find("ProteinInteractionNetwork");
        }
        else
        {
            parent = GameObject.Find("3DModel");
        }
        // Horizontal mouse motion turns the camera about its own up axis and vertical motion about
        // its right axis, both through the pivot; with the defaults the axis value is scaled by 50
        // * 10 = 500 and by frame time.
        transform.RotateAround(parent.transform.position, transform.up,
            Input.GetAxis("Mouse X") * rotationSpeed * rotationSensitivity * Time.deltaTime);
        transform.RotateAround(parent.transform.position, transform.right,
           -Input.GetAxis("Mouse Y") * rotationSpeed *rotationSensitivity* Time.deltaTime);
    }

    private void ZoomInOut()
    {
        // Zoom is not scaled by frame time, so each scroll step moves a fixed distance of axis
        // value times zoomSensitivity.
        transform.position += transform.forward * Input.GetAxis("Mouse ScrollWheel") * zoomSensitivity;
    }

    private void MoveXY()
    {
        var horizentalAxis = Input.GetAxisRaw("Horizontal");
        var verticalAxis = Input.GetAxisRaw("Vertical");
        Vector3 moveDir = Vector3.zero;
        // Horizontal input is inverted: positive axis moves the camera toward its left.
        if(horizentalAxis > 0f)
        {
            moveDir = -transform.right;
        }
        else if(horizentalAxis <0f)
        {
            moveDir = transform.right;
        }

        if(verticalAxis > 0f)
        {
            moveDir += transform.up;
            
        }
        else if(verticalAxis<0f)
        {
            moveDir -= transform.up;
        }

        // Normalising keeps diagonal moves at the same speed; with the defaults that is 10 * 10 =
        // 100 units per second.
        transform.position += moveDir.normalized * Time.deltaTime * speed *sensitivity;
        
        
        
    }
    /// <summary>
    /// Returns the GameObject of the first collider the ray hits, or null when nothing is hit.
    /// </summary>
    public GameObject FindAt(Vector3 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit))
        {
            Debug.Log(hit.collider.name);
            return hit.transform.gameObject;
        }
        
        return null;
        
    }

    /// <summary>
    /// Called by the menu panel observer; an open panel disables all camera input.
    /// </summary>
    public void NotifyForMenuPanelsState(bool isMenuPanelOpen)
    {
        isInteractionEnabled = !isMenuPanelOpen;
    }
}
