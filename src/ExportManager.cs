/*
 * On pressing E, walks the nodes and edges in the scene, captures their position, colour and size
 * into a NetworkModel, and writes it as JSON to the desktop. Nodes are read from VertexObject
 * components under the object named "Nodes", and edges from EdgeObject components under "Edges".
 */
using ExportImport;
using GraphPackage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class ExportManager : MonoBehaviour
{
    public string fileName;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            Debug.Log("Export process is started...");
            NetworkModel networkModel = new NetworkModel();

            // GetComponentsInChildren without arguments skips inactive children, so hidden nodes
            // are not exported.
            List<VertexObject> vertices = GameObject.Find("Nodes").GetComponentsInChildren<VertexObject>().ToList();
            foreach(VertexObject vertex in vertices)
            {
                // Each sphere records world position, current emission colour and local scale.
                ModelSphereObject modelSphereObject = new ModelSphereObject(vertex.transform.position, vertex.GetCurrentEmissionColor(), vertex.transform.localScale);
                networkModel.modelSphereObjects.Add(modelSphereObject);
            }

            List<EdgeObject> edges = GameObject.Find("Edges").GetComponentsInChildren<EdgeObject>().ToList();
            foreach(EdgeObject edge in edges)
            {
                LineRenderer lineRenderer = edge.GetComponent<LineRenderer>();
                // Only the first two line points are stored, along with both end colours and the
                // end width.
                ModelLineObject modelLineObject = new ModelLineObject(lineRenderer.GetPosition(0), lineRenderer.GetPosition(1), lineRenderer.startColor, lineRenderer.endColor, lineRenderer.endWidth);
                networkModel.modelLineObjects.Add(modelLineObject);
            }

            WriteJson(networkModel);
            Debug.Log("Export process is completed...");
        }
    }

    public void WriteJson(NetworkModel networkModel) {
        string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

        string jsonText = JsonUtility.ToJson(networkModel);
        // Writes desktop path + "//" + fileName + ".json", replacing any existing file of that
        // name.
        System.IO.File.WriteAllText(path + "//" + fileName +".json", jsonText);
    }

}
