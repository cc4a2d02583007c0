/*
 * Runs a Fruchterman–Reingold force-directed layout on the 3D vertex objects. Each iteration
 * resets every vertex's Displacement, adds repulsion from every other vertex and attraction along
 * each edge. It then moves each vertex by at most the current temperature and clamps it into a
 * width × height × depth box centered on the origin. The temperature shrinks by coolingRate after
 * every iteration, and edges are redrawn at the end of each one.
 */
using UnityEngine;
namespace GraphPackage.Layouts
{
    public class FruchtermanReingoldForceDirectedLayout : ILayout
    {
        private float area;
        /// <summary>
        /// Ideal edge length, sqrt(area / vertex count). A pair at distance k feels equal push and
        /// pull, since k²/d = d²/k there. The area counts only width and height.
        /// </summary>
        private float k;
        private float coolingRate = 0.9f;
        private float temperature;
        private float height;
        private float width;
        private float depth;

        private GraphTo3D graph3D;

        public FruchtermanReingoldForceDirectedLayout(GraphTo3D graph3D)
        {
            this.graph3D = graph3D;
            height = Settings.Instance.height;
            width = Settings.Instance.width;
            depth = Settings.Instance.depth;
            area = GetArea();
            k = Mathf.Sqrt(area / graph3D.vertexObjects.Count);
            // Starting step cap: a width of 100 allows moves of 10 units in the first iteration.
            temperature = width / 10;
        }

        public void Apply(int iteration)
        {
            for (int i = 0; i < iteration; i++)
            {
                foreach (VertexObject v in graph3D.vertexObjects)
                {
                    // The repulsion loop is also where Displacement is cleared, so it has to run
                    // before the edge loop adds to it.
                    v.Displacement = Vector3.zero;
                    foreach (VertexObject u in graph3D.vertexObjects)
                    {
                        if (u != v)
                        {
                            Vector3 difference = v.transform.position - u.transform.position;
                            // Coincident vertices are pushed apart in a random direction.
                            if (difference == Vector3.zero)
                                difference = Random.insideUnitSphere;
                            v.Displacement = v.Displacement + (difference / difference.magnitude) *
                                CalculateRepulsiveForce(difference.magnitude);
                        }
                    }
                }

                foreach (EdgeObject edge in graph3D.edgeObjects)
                {
                    Vector3 difference = edge.StartVertex.transform.position - edge.EndVertex.transform.position;
                    // Both endpoints move toward each other by the same amount along the edge;
                    // coincident endpoints have no direction and so no pull.
                    edge.StartVertex.Displacement = edge.StartVertex.Displacement - difference.normalized *
                        CalculateAttractiveForce(difference.magnitude);

                    edge.EndVertex.Displacement = edge.EndVertex.Displacement + difference.normalized *
                        CalculateAttractiveForce(difference.magnitude);

                }

                foreach (VertexObject v in graph3D.vertexObjects)
                {
                    // Moves along the displacement's direction by its length, capped at
                    // temperature. For example, a displacement of 25 with temperature 10 moves the
                    // vertex 10 units.
                    Vector3 position = v.transform.position + (v.Displacement / v.Displacement.magnitude) *
                        Mathf.Min(v.Displacement.magnitude, temperature);

                    // A zero displacement gives NaN, and such a vertex stays where it is this
                    // iteration.
                    if (!(float.IsNaN(position.x) || float.IsNaN(position.y) || float.IsNaN(position.z)))
                    {
                        v.transform.position = position;
                        // Clamps into the box, so a width of 100 keeps x in [-50, 50].
                        float x = Mathf.Min(width / 2, Mathf.Max(-width / 2, v.transform.position.x));
                        float y = Mathf.Min(height / 2, Mathf.Max(-height / 2, v.transform.position.y));
                        float z = Mathf.Min(depth / 2, Mathf.Max(-depth / 2, v.transform.position.z));

                        v.transform.position = new Vector3(x, y, z);

                    }                
                }

                // Geometric cooling: starting from 10, ten iterations leave about 3.49.
                temperature = Cool(temperature);
                graph3D.UpdateEdgeObjects();
            }
        }

        public void UpdateGraph()
        {
            ResetTemperature();
            Apply(1);
        }

        private float Cool(float temp)
        {
            temp *= coolingRate;
            return temp;
        }

        private float CalculateRepulsiveForce(float distance)
        {
            // Repulsion is k²/d, so with k = 10 a vertex 5 away pushes with a force of 20.
            return k * k / distance;
        }

        private float CalculateAttractiveForce(float distance)
        {
            // Attraction is d²/k, so with k = 10 an edge of length 5 pulls with a force of 2.5.
            return distance * distance / k;
        }

        private float GetArea()
        {
            return width * height;
        }

        /// <summary>
        /// Restores the starting temperature only after it has cooled below 0.0001, which takes
        /// about 110 iterations from width / 10. A call made while cooling is still under way
        /// changes nothing.
        /// </summary>
        public void ResetTemperature()
        {
            if (temperature < 0.0001f)
            {
                temperature = width / 10;
            }
        }
    }
}
