/*
 * Serializable record of one line segment: two endpoints, a color at each end and a thickness,
 * collected in NetworkModel's line list.
 */
using UnityEngine;

namespace ExportImport{
    [System.Serializable]
    public class ModelLineObject
    {
        public Vector3 startPos;
        public Vector3 endPos;

        public Color startColor;

        public Color endColor;

        public float thickness;

        /// <summary>
        /// Stores the arguments unchanged and does no validation, so thickness and colors are taken
        /// as given.
        /// </summary>
        public ModelLineObject(Vector3 startPos, Vector3 endPos, Color startColor, Color endColor, float thickness)
        {
            this.startPos = startPos;
            this.endPos = endPos;
            this.startColor = startColor;
            this.endColor = endColor;
            this.thickness = thickness;
        }
    }
}
