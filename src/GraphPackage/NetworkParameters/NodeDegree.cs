/*
 * Degree measures built from a vertex's neighbor count: the raw count, the count divided by the n
 * - 1 possible neighbors (degree 2 among 5 vertices gives 0.5), and the mean over all vertices.
 */
using GraphPackage;
using UnityEngine;

namespace GraphPackage.NetworkParameters
{
    public static class NodeDegree
    {
        public static int GetNodeDegree(Vertex v)
        {
            return v.GetNeighbors().Count;
        }

        public static float GetNormalizedNodeDegree(Vertex v, Graph network)
        {
            int networkSize = network.vertices.Count;
            return GetNodeDegree(v) / (float)(networkSize - 1);
        }

        public static float GetAverageDegree(Graph network)
        {
            int sum = 0;
            foreach(Vertex v in network.vertices)
            {
                sum += GetNodeDegree(v);
            }
            return sum / (float)network.vertices.Count;
        }
    }
}
