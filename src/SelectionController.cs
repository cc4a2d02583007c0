/*
 * Clears the selection on a graph's vertices and edges. Each clear first queries the graph for the
 * currently selected objects, then calls ClearSelection on each one. With no graph both queries
 * return empty lists, so clearing does nothing.
 */
using GraphPackage;
using System.Collections.Generic;
using System.Linq;

public class SelectionController
{
    private Graph graph;

    public SelectionController(Graph graph)
    {
        this.graph = graph;
    }

    public void ClearSelections()
    {
        ClearSelectedVertices();
        ClearSelectedEdges();
    }

    private void ClearSelectedVertices()
    {
        List<VertexObject> selectedVertices = GetSelectedVertices();

        if (selectedVertices.Count == 0)
        {
            return;
        }

        foreach (VertexObject vertex in selectedVertices)
        {
            vertex.ClearSelection();
        }
    }

    private void ClearSelectedEdges()
    {
        List<EdgeObject> selectedEdges = GetSelectedEdges();

        if (selectedEdges.Count == 0)
        {
            return;
        }

        foreach (EdgeObject edge in selectedEdges)
        {
            edge.ClearSelection();
        }
    }

    private List<EdgeObject> GetSelectedEdges()
    {
        List<EdgeObject> selectedEdges = new List<EdgeObject>();

        if (graph != null)
        {
            // The query reads the edgeObject of every edge, so each edge in graph.edges must have
            // one assigned.
            selectedEdges = (from i in graph.edges where i.edgeObject.IsSelected == true select i.edgeObject).ToList();
        }

        return selectedEdges;
    }

    private List<VertexObject> GetSelectedVertices()
    {
        List<VertexObject> selectedVertices = new List<VertexObject>();

        if (graph != null)
        {
            // Same rule for vertices: each must carry a vertexObject.
            selectedVertices = (from i in graph.vertices where i.vertexObject.IsSelected == true select i.vertexObject).ToList();
        }

        return selectedVertices;
    }
}
