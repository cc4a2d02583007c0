/*
 * Finds an unweighted shortest path by breadth-first search from start, recording each vertex's
 * first discoverer in parents. The search covers the whole component rather than stopping at end.
 * The route is then traced back from end through parents to start and reversed. When end was never
 * reached, hasPath is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GraphPackage;

namespace GraphPackage.ShortestPathAlgorithms
{

    public class BFS : IShortestPathAlgorithm
    {
        private Graph graph;

        public BFS(Graph graph)
        {
            this.graph = graph;

        }
        public ShortestPath FindShortestPath(Vertex start, Vertex end)
        {
            ShortestPath path = new ShortestPath()
            {
                start = start,
                end = end,
                hasPath = true,
                vertexList = new List<Vertex>()
            };
            Queue<Vertex> vertices = new Queue<Vertex>();
            Dictionary<Vertex, Vertex> parents = new Dictionary<Vertex, Vertex>();
            vertices.Enqueue(start);
            while (vertices.Count > 0)
            {
                Vertex current = vertices.Dequeue();

                foreach (Vertex n in current.GetNeighbors())
                {
                    // A vertex keeps the parent that found it first, which in BFS order lies on a
                    // fewest-hops route.
                    if (!parents.ContainsKey(n))
                    {
                        parents[n] = current;
                        vertices.Enqueue(n);
                    }
                }
            }

            Vertex tracer = end;
            // When end equals start the loop is skipped and the list holds only start, a distance
            // of 0.
            while (tracer != null && tracer != start)
            {
                path.vertexList.Add(tracer);
                if (parents.ContainsKey(tracer))
                {
                    tracer = parents[tracer];
                }
                else
                {
                    path.hasPath = false;
                    break;
                }
            }
            path.vertexList.Add(start);

            if (path.hasPath)
            {
                path.vertexList.Reverse();
            }
            return path;
        }
    }
}
