/*
 * Scores w by the share of connected vertex pairs whose BFS shortest path includes w, counting
 * pairs where w is an endpoint. Each unordered pair is tried once, because u must come after v in
 * network.vertices. On the path a-b-c, b scores 3/3 = 1 and a scores 2/3. With no connected pair
 * the result is 0.
 */
using System.Collections.Generic;
using GraphPackage;
using GraphPackage.ShortestPathAlgorithms;
using UnityEngine;

namespace GraphPackage.NetworkParameters
{
    public static class BetweennessCentrality
    {
        public static float GetValue(Graph network, Vertex w)
        {
            float result = 0f;
            float numerator = 0f;
            int denominator = 0;

            List<Vertex> visitedVertices = new List<Vertex>();
            foreach (Vertex v in network.vertices)
            {
                visitedVertices.Add(v);
                foreach (Vertex u in network.vertices)
                {
                    if (u != v && !visitedVertices.Contains(u))
                    {
                        IShortestPathAlgorithm BFSAlgorithm = new BFS(network);
                        ShortestPath shortestPath = BFSAlgorithm.FindShortestPath(v, u);
                        if (shortestPath.hasPath)
                        {
                            denominator++;
                            if (shortestPath.Contains(w) || shortestPath.start == w || shortestPath.end == w)
                            {
                                numerator++;
                            }
                        }
                    }
                }
            }
            if (denominator != 0)
            {
                result = numerator / denominator;
            }
            return result;
        }

    }
}
