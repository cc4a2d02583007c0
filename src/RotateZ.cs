/*
 * Spins a UI element about its Z axis every frame.
 */
using UnityEngine;

public class RotateZ : MonoBehaviour
{
    public float rotationAngle;
    public Enums.ZAxisRotation direction;
    private RectTransform rectTransform;

    public void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        // The angle is applied per frame and not per second, multiplied by the integer value of
        // direction.
        rectTransform.Rotate(0f, 0f, rotationAngle * ((int)direction));
    }
}
