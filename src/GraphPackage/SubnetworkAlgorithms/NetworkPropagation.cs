/*
 * Ranks every vertex by how close it is to a set of prior vertices. scoreArray marks each prior
 * vertex with transmissionValue (1) and every other vertex with 0, in the order of
 * original.vertices. GetRankedNodes raises each entry of the normalized adjacency matrix to the
 * power kStep and multiplies the result by that score vector.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace GraphPackage.SubnetworkAlgorithms
{
    public class NetworkPropagation
    {
        private Graph original;
        private List<Vertex> priorNodes;
        private int kStep;
        private int[] scoreArray;
        private float[] ranks;
        private int transmissionValue;
        public NetworkPropagation(Graph original, List<Vertex> priorNodes, int kStep)
        {
            this.priorNodes = priorNodes;
            this.original = original;
            this.kStep = kStep;
            transmissionValue = 1;
            // Scores are fixed here, so a later change to priorNodes takes effect only after
            // InitializeScoreArray is called again.
            InitializeScoreArray();
        }

        public void InitializeScoreArray()
        {
            scoreArray = new int[original.vertices.Count];
            List<Vertex> vertices = original.vertices;
            for (int i = 0; i < scoreArray.Length; i++)
            {
                if (priorNodes.Contains(vertices[i]))
                {
                    scoreArray[i] = transmissionValue;
                }
                else
                {
                    scoreArray[i] = 0;
                }
            }
        }

        public Dictionary<Vertex, float> GetRankedNodes()
        {
            // Powers are taken on a copy, so the array returned by the graph is not overwritten.
            float[,] normalMatrix = (float[,])original.GetNormalizedAdjacencyMatrix().Clone();
            for (int i = 0; i < normalMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < normalMatrix.GetLength(1); j++)
                {
                    // Each entry is raised on its own, so 0.5 with kStep 2 gives 0.25. A kStep of
                    // 0 turns every entry, zeros included, into 1.
                    normalMatrix[i, j] = Mathf.Pow(normalMatrix[i, j], kStep);
                }
            }
            
            ranks = new float[scoreArray.Length];

            for (int i = 0; i < normalMatrix.GetLength(0); i++)
            {
                float sum = 0f;
                for (int j = 0; j < normalMatrix.GetLength(1); j++)
                {
                    sum += normalMatrix[i, j] * scoreArray[j];
                }
                // Rank i sums the powered entries toward prior vertices, so two prior neighbors at
                // 0.25 each give 0.5.
                ranks[i] = sum;
            }
            
            Dictionary<Vertex, float> vertexRankDictionary = new Dictionary<Vertex, float>();
            for (int i = 0; i < original.vertices.Count; i++)
            {
                vertexRankDictionary.Add(original.vertices[i], ranks[i]);
            }

            // The returned dictionary is filled in descending rank order.
            vertexRankDictionary = vertexRankDictionary.OrderByDescending(key => key.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
            return vertexRankDictionary;
        }

        /// <summary>
        /// Multiplies an r × c matrix by a length-c vector into an r × 1 column, so [[1, 2], [3,
        /// 4]] × [1, 1] gives [[3], [7]].
        /// </summary>
        public float[,] MultiplyMatrices(float[,] matrix1, float[] matrix2)
        {
            
            int r1 = matrix1.GetLength(0);
            int c1 = matrix1.GetLength(1);
            int c2 = 1;
            float[,] matrix3 = new float[r1, c2];

            for (int i = 0; i < r1; i++)
            {
                for (int j = 0; j < c2; j++)
                {
                    matrix3[i, j] = 0;
                    for (int k = 0; k < c1; k++)
                    {
                        matrix3[i, j] += matrix1[i, k] * matrix2[k];
                    }
                }
            }

            return matrix3;
        }
    }
}
