/*
 * Holds an undirected graph as lists of Vertex and Edge objects and derives cached matrices from
 * it. Vertices are found by name, and edges by the name pattern first_second in either order.
 * Matrix rows and columns follow the order of the vertices list, so an index from GetVertexIndex
 * addresses them. The distance, adjacency and degree matrices are built lazily and reused until
 * isGraphChanged is set by an add or remove. Only GetNormalizedAdjacencyMatrix clears the flag, so
 * until it runs the other getters rebuild on every call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GraphPackage
{

    public class Graph
    {
        public List<Vertex> vertices;
        public List<Edge> edges;
        private int[,] diagonalDegreeMatrix;
        private int[,] adjacencyMatrix;
        private int[,] distanceMatrix;
        private float[,] normalizedAdjacencyMatrix;
        /// <summary>
        /// Set when vertices or edges are added or removed, so the matrices are built again; cleared
        /// once GetNormalizedAdjacencyMatrix has rebuilt all four.
        /// </summary>
        private bool isGraphChanged;
        public Graph()
        {
            vertices = new List<Vertex>();
            edges = new List<Edge>();
            isGraphChanged = false;
        }
        /// <summary>
        /// Each line must hold two comma-separated names: extra terms are ignored, and a line
        /// without a comma throws IndexOutOfRangeException. Reading continues while the vertex
        /// count is at most vertexLimit, and one line can add two vertices, so with a limit of 10
        /// the graph can end with 12.
        /// </summary>
        public void CreateFromFile(File file, int vertexLimit)
        {
            foreach (string line in file.GetLines())
            {
                if (vertices.Count > vertexLimit)
                    return;

                string[] terms = line.Split(',');
                Vertex v1 = AddVertex(terms[0]);
                Vertex v2 = AddVertex(terms[1]);
                AddEdge(v1, v2, 1);
            }
        }
        /// <summary>
        /// There is no duplicate check: repeating a pair adds a second Edge and a second entry in
        /// each vertex's incidentEdges, while UpdateNeighbors keeps each neighbor list free of
        /// repeats.
        /// </summary>
        public Edge AddEdge(Vertex vertex1, Vertex vertex2, int distance)
        {
            Edge edge = new Edge(vertex1, vertex2, distance);
            edges.Add(edge);
            isGraphChanged = true;
            vertex1.UpdateNeighbors(vertex2);
            vertex1.UpdateConnectedEdges(edge);
            vertex2.UpdateNeighbors(vertex1);
            vertex2.UpdateConnectedEdges(edge);

            return edge;
        }

        /// <summary>
        /// Returns the existing vertex when one has that name, so each name read from the input
        /// maps to a single Vertex.
        /// </summary>
        private Vertex AddVertex(string name)
        {
            Vertex vertex;
            if (!HasVertex(name))
            {
                vertex = new Vertex(name, this);
                vertices.Add(vertex);
                isGraphChanged = true;
            }
            else
            {
                vertex = GetVertex(name);
            }
            return vertex;
        }

        /// <summary>
        /// Uses the same line format as CreateFromFile but with no vertex limit, so every line of
        /// the embedded text must contain a comma.
        /// </summary>
        internal void CreateDefaultNetwork()
        {
            var lines = DefaultNetwork.MiniNetwork.Split('\n').ToList();
            foreach (string line in lines)
            {          
                string[] terms = line.Split(',');
                Vertex v1 = AddVertex(terms[0]);
                Vertex v2 = AddVertex(terms[1]);
                AddEdge(v1, v2, 1);
            }
        }

        public void AddVertex(Vertex vertex)
        {
            vertices.Add(vertex);
            isGraphChanged = true;
        }
        public Vertex GetVertex(string name)
        {
            return vertices.Find(x => x.name == name);
        }
        public bool HasVertex(string name)
        {
            if (GetVertex(name) != null)
                return true;
            return false;
        }
        /// <summary>
        /// Only the vertex leaves the list; its edges and the neighbor lists of other vertices stay
        /// as they are. If no vertex has the name, null is returned and the list is unchanged.
        /// </summary>
        public Vertex RemoveVertex(string name)
        {
            Vertex v = GetVertex(name);
            vertices.Remove(v);
            isGraphChanged = true;
            return v;
        }
        public void RemoveVertex(Vertex vertex)
        {
            vertices.Remove(vertex);
            isGraphChanged = true;
        }

        public Edge GetEdge(string name)
        {
            return edges.Find(x => x.name == name);
        }
        public Edge RemoveEdge(string name)
        {
            Edge edge = GetEdge(name);
            edges.Remove(edge);
            isGraphChanged = true;
            return edge;
        }
        /// <summary>
        /// Looks up the name v1_v2 and then v2_v1, so the result does not depend on argument order.
        /// </summary>
        public Edge GetEdge(Vertex v1, Vertex v2)
        {
            Edge edge = GetEdge(v1.name + "_" + v2.name);
            if (edge == null)
                edge = GetEdge(v2.name + "_" + v1.name);
            return edge;
        }
        public void RemoveEdge(Edge edge)
        {

            edges.Remove(edge);
            isGraphChanged = true;
        }

        /// <summary>
        /// Uses hop counts only: 0 on the diagonal, 1 where an edge exists in either direction, and
        /// int.MaxValue otherwise. Each cell calls GetEdge, a linear search, so a rebuild costs
        /// about n² times the edge count.
        /// </summary>
        public int[,] GetDistanceMatrix()
        {
            if (!isGraphChanged && distanceMatrix != null)
            {
                return distanceMatrix;
            }

            distanceMatrix = new int[vertices.Count, vertices.Count];
            for (int i = 0; i < vertices.Count; i++)
            {
                for (int j = 0; j < vertices.Count; j++)
                {
                    if (i == j)
                    {
                        distanceMatrix[i, j] = 0;
                    }
                    else if (GetEdge(vertices[i], vertices[j]) != null)
                    {
                        distanceMatrix[i, j] = 1;
                    }
                    else
                    {
                        distanceMatrix[i, j] = int.MaxValue; // Sonsuz mesafe
                    }
                }
            }

            return distanceMatrix;
        }

        public int[,] GetAdjacencyMatrix()
        {
            if (!isGraphChanged && adjacencyMatrix != null)
            {
                return adjacencyMatrix;
            }

            // Makes sure distanceMatrix matches the current vertices before it is read below.
            if (isGraphChanged || distanceMatrix == null)
            {
                GetDistanceMatrix();
            }

            adjacencyMatrix = new int[vertices.Count, vertices.Count];

            for (int i = 0; i < vertices.Count; i++)
            {
                for (int j = 0; j < vertices.Count; j++)
                {
                    // The diagonal has distance 0, so every vertex is marked adjacent to itself: a
                    // lone edge a-b gives the matrix [[1,1],[1,1]].
                    if (distanceMatrix[i, j] == 0 || distanceMatrix[i, j] == 1)
                    {
                        adjacencyMatrix[i, j] = 1;
                    }
                    else
                    {
                        adjacencyMatrix[i, j] = 0;
                    }
                }
            }

            return adjacencyMatrix;
        }

        /// <summary>
        /// Diagonal entries come from Vertex.NodeDegree, which each vertex caches, not from the
        /// adjacency matrix built here.
        /// </summary>
        public int[,] GetDiagonalDegreeMatrix()
        {
            if (!isGraphChanged && diagonalDegreeMatrix != null)
            {
                return diagonalDegreeMatrix;
            }

            diagonalDegreeMatrix = new int[vertices.Count, vertices.Count];

            for (int i = 0; i < vertices.Count; i++)
            {
                for (int j = 0; j < vertices.Count; j++)
                {
                    diagonalDegreeMatrix[i, j] = 0;
                }
            }

            for (int i = 0; i < vertices.Count; i++)
            {
                diagonalDegreeMatrix[i, i] = vertices[i].NodeDegree;
            }

            return diagonalDegreeMatrix;
        }

        /// <summary>
        /// Computes A·D⁻¹, which divides column j of the adjacency matrix by the degree of vertex
        /// j: with degree 2, A[i,j] = 1 becomes 0.5. A degree of 0 gives 0 instead of dividing by
        /// zero.
        /// </summary>
        public float[,] GetNormalizedAdjacencyMatrix()
        {
            if (!isGraphChanged && normalizedAdjacencyMatrix != null)
            {
                return normalizedAdjacencyMatrix;
            }

            if (isGraphChanged || adjacencyMatrix == null)
            {
                GetAdjacencyMatrix();
            }

            if (isGraphChanged || diagonalDegreeMatrix == null)
            {
                GetDiagonalDegreeMatrix();
            }

            float[,] inverseDegreeMatrix = new float[vertices.Count, vertices.Count];

            for (int i = 0; i < vertices.Count; i++)
            {
                for (int j = 0; j < vertices.Count; j++)
                {
                    if (diagonalDegreeMatrix[i, j] != 0)
                    {
                        inverseDegreeMatrix[i, j] = 1.0f / diagonalDegreeMatrix[i, j];
                    }
                    else
                    {
                        inverseDegreeMatrix[i, j] = 0;
                    }
                }
            }
            normalizedAdjacencyMatrix = MultiplyMatrices(adjacencyMatrix, inverseDegreeMatrix);
            // All four matrices have now been built from the current graph.
            isGraphChanged = false;

            return normalizedAdjacencyMatrix;
        }

        /// <summary>
        /// Expects cols1 to equal matrix2's row count; that is never checked, so mismatched sizes
        /// throw or use only part of matrix2.
        /// </summary>
        public float[,] MultiplyMatrices(int[,] matrix1, float[,] matrix2)
        {
            int rows1 = matrix1.GetLength(0);
            int cols1 = matrix1.GetLength(1);
            int cols2 = matrix2.GetLength(1);

            float[,] result = new float[rows1, cols2];

            for (int i = 0; i < rows1; i++)
            {
                for (int j = 0; j < cols2; j++)
                {
                    result[i, j] = 0;

                    for (int k = 0; k < cols1; k++)
                    {
                        result[i, j] += matrix1[i, k] * matrix2[k, j];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns -1 for a vertex that is not in this graph.
        /// </summary>
        public int GetVertexIndex(Vertex v)
        {
            return vertices.IndexOf(v);
        }
    }


}
