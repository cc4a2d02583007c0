/*
 * Builds a minimum spanning tree with Kruskal's method. Edges are sorted by weight and taken
 * cheapest first, and a union-find over vertex indices rejects any edge whose ends are already
 * joined. The union-find indices follow the order of graph.vertices. On a disconnected graph the
 * result is a spanning forest with fewer than vertexCount - 1 edges.
 */
using System.Collections.Generic;
using GraphPackage;
using UnityEngine;
namespace GraphPackage
{
    public class KruskalMSTAlgorithm
    {
        /// <summary>
        /// Union-find node: Parent is a vertex index and a root is its own parent, while Rank is an
        /// upper bound on the tree's height.
        /// </summary>
        public struct Subset
        {
            public int Parent;
            public int Rank;
        }
        /// <summary>
        /// Returns the root of i's set and points every vertex on the way straight at that root
        /// (path compression).
        /// </summary>
        private static int Find(Subset[] subsets, int i)
        {
            if (subsets[i].Parent != i)
            {
                subsets[i].Parent = Find(subsets, subsets[i].Parent);
            }
            return subsets[i].Parent;
        }

        private static void Union(Subset[] subsets, int x, int y)
        {
            int xRoot = Find(subsets, x);
            int yRoot = Find(subsets, y);

            // Union by rank puts the lower tree under the higher one. On a tie, y goes under x and
            // x's rank grows, so two trees of rank 0 give x rank 1.
            if (subsets[xRoot].Rank < subsets[yRoot].Rank)
            {
                subsets[xRoot].Parent = yRoot;
            }
            else if (subsets[xRoot].Rank > subsets[yRoot].Rank)
            {
                subsets[yRoot].Parent = xRoot;
            }
            else
            {
                subsets[yRoot].Parent = xRoot;
                subsets[xRoot].Rank++;
            }
        }
        public static List<Edge> FindMST(Graph graph)
        {
            int vertexCount = graph.vertices.Count;
            Edge[] edges = graph.edges.ToArray();
            Vertex[] vertices = graph.vertices.ToArray();

            List<Edge> minimumSpanningTree = new List<Edge>();
            int edgeIndex = 0;
            int minimumSpanningTreeCount = 0;

            System.Array.Sort(edges, (a, b) => { return a.weight.CompareTo(b.weight); });

            Subset[] subsetsList = new Subset[vertexCount];

            for (int v = 0; v < vertexCount; v++)
            {
                subsetsList[v].Parent = v;
                subsetsList[v].Rank = 0;
            }

            while (minimumSpanningTreeCount < vertexCount - 1 && edgeIndex < edges.Length)
            {
                Edge nextEdge = edges[edgeIndex++];

                // Both endpoints must be in graph.vertices. IndexOf is a linear scan, so each edge
                // costs O(V) here.
                int firstVertexIndex = Find(subsetsList, System.Array.IndexOf(vertices, nextEdge.startVertex));
                int secondVertexIndex = Find(subsetsList, System.Array.IndexOf(vertices, nextEdge.endVertex));

                if (firstVertexIndex != secondVertexIndex)
                {
                    minimumSpanningTree.Add(nextEdge);
                    minimumSpanningTreeCount++;
                    Union(subsetsList, firstVertexIndex, secondVertexIndex);

                }
            }
            return minimumSpanningTree;
        }
    }

}
