/*
 * Computes all-pairs shortest paths over the graph's distance matrix, where int.MaxValue marks a
 * missing edge. The constructor fills shortestDistanceMatrix with the shortest distances and
 * shortestPathMatrix with next hops. FindShortestPath walks those hops to list a route.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GraphPackage.ShortestPathAlgorithms
{
    public class FloydWarshalAlgorithm : IShortestPathAlgorithm
    {
        /// <summary>
        /// Entry [i, j] is the index of the vertex after i on a shortest route to j, or -1 when j
        /// is unreachable from i.
        /// </summary>
        public int[,] shortestPathMatrix;
        public int[,] shortestDistanceMatrix;
        public FloydWarshalAlgorithm(Graph graph)
        {
            int[,] distanceMatrix = graph.GetDistanceMatrix();
            CalculateShortestPathDistanceMatrix(distanceMatrix);
        }

        public int[,] CalculateShortestPathDistanceMatrix(int[,] costMatrix)
        {
            int vertexCount = costMatrix.GetLength(0);
            this.shortestDistanceMatrix = new int[vertexCount, vertexCount];

            for (int i = 0; i < vertexCount; i++)
            {
                for (int j = 0; j < vertexCount; j++)
                {
                    this.shortestDistanceMatrix[i, j] = costMatrix[i, j];
                }
            }

            this.shortestPathMatrix = new int[vertexCount, vertexCount];
            for (int i = 0; i < vertexCount; i++)
            {
                for (int j = 0; j < vertexCount; j++)
                {
                    if (this.shortestDistanceMatrix[i, j] == int.MaxValue)
                    {
                        this.shortestPathMatrix[i, j] = -1;
                    }
                    else
                    {
                        this.shortestPathMatrix[i, j] = j;
                    }
                }
            }

            // k is the intermediate vertex being allowed, and the MaxValue checks keep the sum
            // from overflowing. When going through k is shorter, the first hop from i toward j
            // becomes the first hop from i toward k.
            for (int k = 0; k < vertexCount; k++)
            {
                for (int i = 0; i < vertexCount; i++)
                {
                    for (int j = 0; j < vertexCount; j++)
                    {
                        if (this.shortestDistanceMatrix[i, k] != int.MaxValue &&
                            this.shortestDistanceMatrix[k, j] != int.MaxValue &&
                            this.shortestDistanceMatrix[i, k] + this.shortestDistanceMatrix[k, j] <
                            this.shortestDistanceMatrix[i, j])
                        {
                            this.shortestDistanceMatrix[i, j] = this.shortestDistanceMatrix[i, k] + this.shortestDistanceMatrix[k, j];
                            // For example, on a-b-c with unit weights, k = b gives distance[a, c]
                            // = 2 and next[a, c] = next[a, b] = b.
                            this.shortestPathMatrix[i, j] = this.shortestPathMatrix[i, k];
                        }
                    }
                }
            }
            return this.shortestDistanceMatrix;
        }

        public ShortestPath FindShortestPath(Vertex start, Vertex end)
        {
            ShortestPath shortestPath = new ShortestPath()
            {
                start = start,
                end = end,
                vertexList = new List<Vertex>()
            };
            // Indices come from the controller's current graph, so that graph needs the same
            // vertex order this matrix was built from.
            Graph graph = GameManager.Instance.GetGraphController().Graph;
            int startIndex = graph.GetVertexIndex(start);
            int endIndex = graph.GetVertexIndex(end);

            if (shortestPathMatrix[startIndex, endIndex] == -1)
            {
                shortestPath.hasPath = false;
                return shortestPath;
            }

            shortestPath.hasPath = true;
            shortestPath.vertexList.Add(start);

            // Follows next hops until reaching end; for a-b-c this adds b, then c.
            while (startIndex != endIndex)
            {
                startIndex = shortestPathMatrix[startIndex, endIndex];
                shortestPath.vertexList.Add(graph.vertices[startIndex]);
            }

            return shortestPath;

        }

    }
}
