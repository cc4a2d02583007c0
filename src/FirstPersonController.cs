/*
 * Drives the object like a first-person camera: each frame mouse movement adds to a stored pitch
 * and yaw, and W/S or the up/down arrows move it along its facing direction.
 */
using UnityEngine;

public class FirstPersonController : MonoBehaviour
{
    public float speed = 20.0f;
    public float rotationSpeed = 3.0f;

    private Vector2 rotation = new Vector2(0, 0);

    void Update()
    {
        rotation.y += Input.GetAxis("Mouse X");
        rotation.x += -Input.GetAxis("Mouse Y");
        // The stored angles are scaled as a whole, so changing rotationSpeed at runtime also
        // rescales all earlier rotation.
        transform.eulerAngles = rotation * rotationSpeed;

        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            transform.position += transform.forward * speed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            transform.position += -transform.forward * speed * Time.deltaTime;
        }
    }
}
