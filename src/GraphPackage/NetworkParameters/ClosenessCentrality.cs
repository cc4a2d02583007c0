using System.Collections.Generic;
using GraphPackage;
using GraphPackage.ShortestPathAlgorithms;
using UnityEngine;

namespace GraphPackage.NetworkParameters
{
    public static class ClosenessCentrality
    {
        /// <summary>
        /// Inverse of the mean hop distance: (n - 1) / sum. Example: 4 vertices at distances 1, 1
        /// and 2 give 3 / 4 = 0.75. An unreachable vertex is infinitely far, which gives 0.
        /// </summary>
        public static float GetValue(Graph network, Vertex v)
        {
            IShortestPathAlgorithm algorithm = new BFS(network);
            List<Vertex> vertices = network.vertices;
            float result = 0f;
            foreach (Vertex u in vertices)
            {
                if (v != u)
                {
                    ShortestPath path = algorithm.FindShortestPath(v, u);
                    result += path.hasPath ? path.GetDistance() : float.PositiveInfinity;
                }
            }
            return (vertices.Count - 1) / result;
        }
    }
}
