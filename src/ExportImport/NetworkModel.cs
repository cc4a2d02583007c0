/*
 * Serializable container holding the sphere and line records that together describe a network's
 * visual layout.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ExportImport
{
    [System.Serializable]
    public class NetworkModel
    {
        public List<ModelSphereObject> modelSphereObjects;
        public List<ModelLineObject> modelLineObjects;

        /// <summary>
        /// Both lists start empty, so callers can add to them without null checks.
        /// </summary>
        public NetworkModel()
        {
            modelSphereObjects = new List<ModelSphereObject>();
            modelLineObjects = new List<ModelLineObject>();
        }
    }
}
