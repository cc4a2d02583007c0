/*
 * Places a set of vertices evenly on a circle in the z = 0 plane and reorders them so that
 * neighbors sit closer together. Apply first puts the vertices on the circle in list order. Each
 * iteration then moves every vertex's slot toward the mean angle of itself and its neighbors.
 * Finally each vertex is placed at its slot and the edges of the graph held by GameManager are
 * redrawn. orderedVertices maps slot to vertex: slot i holds the index of the vertex drawn at
 * angle 2πi/n.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
namespace GraphPackage.Layouts
{
    /// <summary>
    /// Pairs a vertex index with the angle last given to it by AveragePosition, which serves as the
    /// sort key.
    /// </summary>
    public class Order
    {
        public int index;
        public float average;
        public Order(int i, int v)
        {
            this.index = i;
            this.average = v;
        }
    }
    public class SingleCircularLayout: ILayout
    {
        private List<Vertex> vertices;
        private Order[] orderedVertices;
        private Vector3 center = Vector3.zero;
        private float radius = 200;

        public SingleCircularLayout(List<Vertex> vertices)
        {
            this.vertices = vertices;
            orderedVertices = new Order[vertices.Count];

            for (int i = 0; i < vertices.Count; i++)
            {
                orderedVertices[i] = new Order(i, 0);
            }
            // The default radius grows with the set, so 40 vertices give 100. The centered
            // constructor uses 5 per vertex instead.
            radius = vertices.Count * 2.5f;
        }

        public SingleCircularLayout(List<Vertex> vertices, Vector3 center)
        {
            this.vertices = vertices;
            orderedVertices = new Order[vertices.Count];

            for (int i = 0; i < vertices.Count; i++)
            {
                orderedVertices[i] = new Order(i, 0);
            }
            this.center = center;
            radius = vertices.Count * 5;
        }

        public SingleCircularLayout(List<Vertex> vertices, Vector3 center, float radius)
        {
            this.vertices = vertices;
            orderedVertices = new Order[vertices.Count];

            for (int i = 0; i < vertices.Count; i++)
            {
                orderedVertices[i] = new Order(i, 0);
            }
            this.center = center;
            this.radius = radius;
        }

        public void UpdateGraph()
        {
            Apply(1);
        }

        public void Apply(int iteration)
        {
            InitializePosition();
            for (int i = 0; i < iteration; i++)
            {
                AveragePosition();
            }
            UpdatePositions();
        }

        private void UpdatePositions()
        {
            for (int i = 0; i < orderedVertices.GetLength(0); i++)
            {
                Vertex v = vertices[orderedVertices[i].index];
                float angle = i * Mathf.PI * 2 / (vertices.Count);
                Vector3 position = center + new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0);
                v.vertexObject.transform.position = position;          
            }
            GameManager.Instance.GetGraphController().GetGraph3D().UpdateEdgeObjects();
        }

        private void InitializePosition()
        {
            for (int i = 0; i < vertices.Count; i++)
            {
               
                float angle = i * Mathf.PI * 2 / (vertices.Count);
                Vector3 position = center + new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0);

                vertices[i].vertexObject.transform.position = position;
            }
            GameManager.Instance.GetGraphController().GetGraph3D().UpdateEdgeObjects();
        }

        public void AveragePosition()
        {
            // Slots are read from the previous pass's order. The array is re-sorted only after
            // every vertex has its new angle.
            for (int j = 0; j < vertices.Count; j++)
            {
                Vertex vertex = vertices[j];
                int position = PositionOfNode(j);
                // Sums unit vectors at the slot angles of the vertex and each of its neighbors, so
                // the direction of the sum is their circular mean.
                Vector2 sum;
                sum.x = Mathf.Cos(Angle(position));
                sum.y = Mathf.Sin(Angle(position));

                foreach (Vertex u in vertex.GetNeighbors())
                {
                    int uPosition = PositionOfNode(vertices.FindIndex(x => x == u));
                    sum.x += Mathf.Cos(Angle(uPosition));
                    sum.y += Mathf.Sin(Angle(uPosition));
                }
                orderedVertices[position].average = AngleOfVector(sum);
            }
            // OrderBy is stable, so vertices with equal averages keep their relative slots.
            orderedVertices = orderedVertices.OrderBy(x => x.average).ToArray();
        }

        /// <summary>
        /// Returns the slot holding vertex index i, or -1 when no slot holds it.
        /// </summary>
        private int PositionOfNode(int i)
        {
            for (int j = 0; j < vertices.Count; j++)
            {
                if (orderedVertices[j].index == i)
                {
                    return j;
                }
            }
            return -1;
        }

        private float Angle(int p)
        {
            return p * 2 * Mathf.PI / vertices.Count;
        }

        /// <summary>
        /// Gives the direction of sum in [0, 2π). Asin covers only [-π/2, π/2], so a negative x is
        /// mirrored to π - angle and negative angles are wrapped. For example, (-1, -1) gives
        /// asin(-0.707) = -π/4, which becomes π + π/4 = 5π/4.
        /// </summary>
        private float AngleOfVector(Vector2 sum)
        {
            float length = Mathf.Sqrt(sum.x * sum.x + sum.y * sum.y);
            float angle = Mathf.Asin(sum.y / length);

            if (sum.x < 0)
            {
                angle = Mathf.PI - angle;
            }

            if (angle < 0)
            {
                angle = angle + 2 * Mathf.PI;
            }

            return angle;
        }
    }
}
