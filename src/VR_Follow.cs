/*
 * Keeps this object at a fixed offset from a target, measured once at Start and reapplied every
 * frame.
 */
using UnityEngine;

public class VR_Follow : MonoBehaviour
{
    public GameObject target;

    Vector3 offset;
    void Start()
    {
        // Stored as target minus self, so subtracting it later restores the starting relative
        // position. A target at (5,0,0) and self at (2,0,0) give an offset of (3,0,0).
        offset = target.transform.position - transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = target.transform.position - offset;
    }
}
