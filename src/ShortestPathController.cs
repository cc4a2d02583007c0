using System.Collections.Generic;
using UnityEngine;
using GraphPackage;
using GraphPackage.ShortestPathAlgorithms;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Finds shortest path between two vertices and highlights its objects.
/// </summary>
public class ShortestPathController : MonoBehaviour
{
    /// <summary>
    /// Finds shortests path between two vertices, marks them and makes the unselected objects transparent.
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    public static void ShowShortestPath(Graph graph, Vertex start, Vertex end)
    {
        UnityEngine.Debug.Log("Searching shortest path...");
        // BFS counts hops, so edge weights play no part in the path.
        IShortestPathAlgorithm bfs = new BFS(graph);
        List<Vertex> path = bfs.FindShortestPath(start, end).vertexList;
        UnityEngine.Debug.Log("Found shortest path.");

        // Highlights the vertices and edges of the shortest path
        Vertex preVertex = null;
        foreach (Vertex vertex in path)
        {
            vertex.vertexObject.Mark();
            // Consecutive vertices of the path are joined by an edge; a missing edge is skipped.
            if (preVertex != null)
            {
                Edge edge = graph.GetEdge(vertex, preVertex);

                if (edge != null)
                {
                    edge.edgeObject.Select();
                }
            }
            preVertex = vertex;
        }

        // Run last, after the path is marked, so the path items stay opaque and the rest fade.
        GameManager.Instance.GetGraphController().SetUnselectedTransparent();
    }

    /// <summary>
    /// Finds shortests path between two vertices given by name, marks them and makes the unselected objects transparent.
    /// </summary>
    /// <param name="startName"></param>
    /// <param name="endName"></param>
    public static void ShowShortestPath(Graph graph, string startName, string endName)
    {
        // GetVertex returning null throws here before the null checks below are reached.
        VertexObject start = graph.GetVertex(startName).vertexObject;
        VertexObject end = graph.GetVertex(endName).vertexObject;

        if (start != null && end != null)
        {
            ShowShortestPath(graph, start.VertexModel, end.VertexModel);
        }
    }
}
