/*
 * Serializable record of one sphere, giving its position, its color and a per-axis size vector,
 * collected in NetworkModel's sphere list.
 */
using UnityEngine;

namespace ExportImport
{
    [System.Serializable]
    public class ModelSphereObject
    {
        public Vector3 position;
        public Color color;
        public Vector3 sphereSize;

        public ModelSphereObject(Vector3 position, Color color, Vector3 sphereSize)
        {
            this.position = position;
            this.color = color;
            this.sphereSize = sphereSize;
        }
    }
}
