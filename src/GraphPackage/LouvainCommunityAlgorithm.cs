/*
 * Groups vertices into communities through greedy local moves that raise the modularity score. The
 * constructor reads the adjacency matrix once. Its row order must match graph.vertices, because
 * community lookups index the vertex list with matrix indices. Every vertex starts in its own
 * community. FindCommunities then moves each vertex into a neighbor's community whenever that
 * raises modularity, and stops after a full pass with no gain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GraphPackage
{
    public class LouvainCommunityAlgorithm
    {
        private Graph graph;
        private Dictionary<Vertex, int> communityAssignments = new Dictionary<Vertex, int>();
        private int[,] adjacencyMatrix;
        float linkNum;
        int nodeNum;
        public LouvainCommunityAlgorithm(Graph graph)
        {
            this.graph = graph;
            this.adjacencyMatrix = graph.GetAdjacencyMatrix(); // Matrix[i][j]: 0/1
            // GetLinkNumber reads adjacencyMatrix, so the matrix must be assigned first.
            this.linkNum = GetLinkNumber();
            this.nodeNum = graph.vertices.Count;
            InitializeCommunities();
        }

        /// <summary>
        /// Modularity Q = (1/2m) Σ (A[i,j] − k_i·k_j / 2m), summed over pairs in the same
        /// community. The matrix has 1s on its diagonal, so for a single edge a–b all four entries
        /// are 1, m is 2 and each degree is 2. One shared community then gives Q = (1/4)·(4 −
        /// 4·4/4) = 0. Degrees are recounted for every pair, so one evaluation takes about n³
        /// steps.
        /// </summary>
        private float CalculateModularity()
        {
            float modularity = 1f / (2 * linkNum);
            float sum = 0;
            for (int i = 0; i < adjacencyMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < adjacencyMatrix.GetLength(0); j++)
                {
                    if (communityAssignments[graph.vertices[i]] == communityAssignments[graph.vertices[j]])
                    {
                        sum += (adjacencyMatrix[i, j] - ((GetNodeDegreeFromAdjMatrix(i) * GetNodeDegreeFromAdjMatrix(j)) / (2 * linkNum)));
                    }
                }
            }
            modularity *= sum;
            return modularity;
        }

        private int GetNodeDegreeFromAdjMatrix(int index)
        {
            int degree = 0;
            for (int i = 0; i < adjacencyMatrix.GetLength(0); i++)
            {
                if (adjacencyMatrix[index, i] == 1)
                    degree++;
            }
            return degree;
        }

        /// <summary>
        /// Counts the 1s and halves them. Diagonal 1s count as half a link each, so a triangle
        /// gives 9 / 2 = 4.5.
        /// </summary>
        private float GetLinkNumber()
        {
            int linkNumber = 0;
            for (int i = 0; i < adjacencyMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < adjacencyMatrix.GetLength(0); j++)
                {
                    if (adjacencyMatrix[i, j] == 1)
                        linkNumber++;
                }
            }
            return linkNumber / 2f;
        }

        private void InitializeCommunities()
        {
            int i = 0;
            foreach (Vertex v in this.graph.vertices)
            {
                communityAssignments.Add(v, i);
                i++;
            }

        }

        public Dictionary<int, List<Vertex>> FindCommunities()
        {
            float currentModularity = CalculateModularity();
            bool improved = true;
            while (improved)
            {
                improved = false;
                foreach (Vertex node in graph.vertices)
                {
                    List<Vertex> neighbors = node.neighbors;
                    int originalCommunity = communityAssignments[node];
                    float maxDelta = 0.0f;
                    float maxModularity = 0;
                    int bestCommunity = -1;

                    // Moves the node into each neighbor's community in turn and recomputes the
                    // score. A score is kept only if it is positive and beats the current one by
                    // more than the best gain found so far.
                    foreach (Vertex neighbor in neighbors)
                    {
                        communityAssignments[node] = communityAssignments[neighbor];
                        float newModularity = CalculateModularity();

                        if (newModularity > 0 && newModularity - currentModularity > maxDelta)
                        {
                            maxDelta = newModularity - currentModularity;
                            bestCommunity = communityAssignments[neighbor];
                            maxModularity = newModularity;
                            improved = true;
                        }
                    }

                    // Leaves the node in the best community found, or puts it back where it was,
                    // since the loop above left it in the last neighbor's community.
                    if (bestCommunity != -1)
                    {
                        currentModularity = maxModularity;
                        communityAssignments[node] = bestCommunity;
                    }
                    else
                    {
                        communityAssignments[node] = originalCommunity;
                    }
                }



            }
            // Community keys are the starting indices of the vertices whose ids survived, so they
            // need not be consecutive.
            Dictionary<int, List<Vertex>> communities = new Dictionary<int, List<Vertex>>();
            foreach (KeyValuePair<Vertex, int> entry in communityAssignments)
            {
                if (!communities.ContainsKey(entry.Value))
                {
                    communities.Add(entry.Value, new List<Vertex>());
                }
                communities[entry.Value].Add(entry.Key);
            }
            return communities;
        }

        public void PrintCommunities(Dictionary<int, List<Vertex>> communities)
        {
            foreach (KeyValuePair<int, List<Vertex>> community in communities)
            {
                string log = "Community " + community.Key + ": ";
                foreach (var node in community.Value)
                {
                    log += node.name + ",";

                }
                Debug.Log(log);
            }
        }
    }
}
