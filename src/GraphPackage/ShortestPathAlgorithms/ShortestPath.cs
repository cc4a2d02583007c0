/*
 * Result of a path search: its endpoints, the vertices along the route and whether a route exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GraphPackage.ShortestPathAlgorithms
{
    public struct ShortestPath
    {
        public Vertex start;
        public Vertex end;
        public List<Vertex> vertexList;
        public int distance;

        public bool hasPath;

        public bool Contains(Vertex vertex)
        {
            if (vertexList.Contains(vertex))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts hops, not weights, so a list of 3 vertices gives 2.
        /// </summary>
        public int GetDistance()
        {
            return vertexList.Count - 1;
        }
    }
}
