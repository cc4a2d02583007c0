/*
 * Approximates a Steiner tree joining the given vertices by Kou's method. Floyd–Warshall distances
 * on the original graph give a complete graph on the Steiner points, and its minimum spanning tree
 * is taken. Each tree edge is expanded back into its shortest route in the original graph. A
 * second spanning tree over those routes is returned.
 */
using System.Collections.Generic;
using GraphPackage.ShortestPathAlgorithms;
using UnityEngine;

namespace GraphPackage.SubnetworkAlgorithms
{
    public class KouSTAlgorithm
    {
        private Graph original;
        private List<Vertex> steinerPoints;
        public KouSTAlgorithm(Graph original, List<Vertex> steinerPoints)
        {
            this.original = original;
            this.steinerPoints = steinerPoints;
        }

        /// <summary>
        /// Finds and returns a steiner tree for the steiner points using Kou's algorithm
        /// </summary>
        public List<Edge> FindSteinerTree()
        {
            // FindShortestPath on this object resolves indices through the controller's graph, so
            // original should share that graph's vertex order.
            FloydWarshalAlgorithm floydWarshalAlgorithm = new FloydWarshalAlgorithm(original);

            // Steiner points that cannot reach each other get no edge between them, so the result
            // can be a forest.
            List<Edge> minimumSpanningEdgeList = KruskalMSTAlgorithm.FindMST(CreateGraphFromSteinerPoints(floydWarshalAlgorithm));
            List<ShortestPath> shortestPathList = new List<ShortestPath>();

            foreach (Edge edge in minimumSpanningEdgeList)
            {
                shortestPathList.Add(floydWarshalAlgorithm.FindShortestPath(edge.startVertex, edge.endVertex));
            }
            Graph newGraph = new Graph();

            foreach (ShortestPath shortestPath in shortestPathList)
            {
                Vertex prev = null;
                foreach (Vertex v in shortestPath.vertexList)
                {
                    newGraph.AddVertex(v);
                    if (prev != null)
                    {
                        // Each expanded edge keeps its weight in the original graph.
                        newGraph.edges.Add(new Edge(prev, v, original.GetEdge(prev, v).weight));
                    }
                    prev = v;
                }
            }
            // Routes may overlap. An edge repeated across routes is dropped by Kruskal, because
            // its ends are already joined.
            return KruskalMSTAlgorithm.FindMST(newGraph);
        }

        public Graph CreateGraphFromSteinerPoints(FloydWarshalAlgorithm floydWarshalAlgorithm)
        {
            Graph shortestPathGraph = new Graph();
            foreach (Vertex vertex in steinerPoints)
            {
                shortestPathGraph.AddVertex(vertex);
            }
            int[,] distanceMatrix = floydWarshalAlgorithm.shortestDistanceMatrix;

            for (int i = 0; i < steinerPoints.Count; i++)
            {
                for (int j = 0; j < steinerPoints.Count; j++)
                {
                    // Both directions of each pair are added. Kruskal skips the second copy, since
                    // its ends are already joined by then.
                    if (i != j)
                    {
                        int first = original.GetVertexIndex(steinerPoints[i]);
                        int second = original.GetVertexIndex(steinerPoints[j]);
                        int distance = distanceMatrix[first, second];

                        if (distance != int.MaxValue)
                        {

                            shortestPathGraph.edges.Add(new Edge(steinerPoints[i], steinerPoints[j], distance));
                        }
                    }
                }
            }
            return shortestPathGraph;
        }
    }
}
