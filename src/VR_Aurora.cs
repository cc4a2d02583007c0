/*
 * Highlights the node the reticle points at. Start hides the aurora, tints its material and
 * subscribes to the reticle's hit and no-hit events. A hit on an object tagged "node" moves the
 * aurora onto it and scales it up, and a no-hit hides it again.
 */
using UnityEngine;

public class VR_Aurora : MonoBehaviour
{
    public ReticlePoser reticlePoser;

    public GameObject aurora;

    public Color color;

    public float sizeCoefficient = 3;

    bool isShowingAurora;

    GraphPackage.GraphTo3D graphTo3D;

    void Start()
    {
        DisableAurora();

        graphTo3D = FindObjectOfType<GraphPackage.GraphTo3D>();

        reticlePoser.OnHitObject += ReticlePoser_OnHitObject;
        reticlePoser.OnNotHitObject += ReticlePoser_OnNotHitObject;

        // Reading renderer.material gives this renderer its own material instance, so the tint
        // does not change other objects that share the asset.
        aurora.GetComponent<Renderer>().material.color = color;
    }

    private void ReticlePoser_OnNotHitObject()
    {
        if (isShowingAurora)
        {
            DisableAurora();
        }
    }

    private void ReticlePoser_OnHitObject(GameObject hitObject)
    {

        // Hits on objects with any other tag leave the aurora as it is.
        if (hitObject.tag == "node")
        {
            ShowAurora(hitObject);
        } 
    }


    void DisableAurora()
    {
        isShowingAurora = false;
        aurora.SetActive(false);
    }

    void ShowAurora(GameObject obj)
    {
        isShowingAurora = true;
        aurora.SetActive(true);
        aurora.transform.position = obj.transform.position;
        Vector3 objScale = obj.transform.localScale;
        // Scales relative to the node's own scale: a node at 0.2 with the default coefficient of 3
        // gets an aurora at 0.6.
        aurora.transform.localScale = objScale * sizeCoefficient;
    }

}
