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
        List<Vertex> shortestPaths = bfs.FindShortestPath(start, end).vertexList;
        UnityEngine.Debug.Log("Found shortest path.");

        // Highlights the vertices and edges of the shortest path
        Vertex _preVertex = null;
        foreach (Vertex vertex in shortestPaths)
        {
            vertex.vertexObject.Mark();
            // Consecutive vertices of the path are joined by an edge; a missing edge is skipped.
            if (_preVertex != null)
            {
                Edge _edge = graph.GetEdge(vertex, _preVertex);

                if (_edge != null)
                {
                    _edge.edgeObject.Select();
                }
            }
            _preVertex = vertex;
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
        VertexObject _start = graph.GetVertex(startName).vertexObject;
        VertexObject _end = graph.GetVertex(endName).vertexObject;

        if (_start != null && _end != null)
        {
            ShowShortestPath(graph, _start.VertexModel, _end.VertexModel);
        }
    }
}
