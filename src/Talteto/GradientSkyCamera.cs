using UnityEngine;

namespace Talteto
{
    /// <summary>
    /// Sky gradient behind a camera: when enabled it builds the sky mesh on a child object and
    /// readies that object's MeshRenderer; drawing it is the engine's.
    /// </summary>
    public class GradientSkyCamera : GradientSkyCommon
    {
        public Mesh mesh;
        private GameObject sky;

        private void OnEnable()
        {
            if (sky == null)
            {
                sky = new GameObject("GradientSky");
                sky.transform.SetParent(transform);
                sky.AddComponent<MeshRenderer>();
            }
            mesh = CreateMesh();
            CreateMeshRenderer(sky.transform);
            sky.SetActive(true);
        }

        private void OnDisable()
        {
            if (sky != null)
            {
                sky.SetActive(false);
            }
        }
    }
}
