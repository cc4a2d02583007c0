/*
 * Lays the graph out as a ring of communities. The Louvain algorithm groups the vertices, and each
 * group gets a center evenly spaced on a large circle. A sphere is created at that center, and
 * SingleCircularLayout places the group's vertices on a circle around it. The spheres are kept in
 * clusterSpaces so that the next Apply can remove them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace GraphPackage.Layouts
{
    public class CustomCircularLayout : ILayout
    {
        private Graph graph;
        private List<GameObject> clusterSpaces = new List<GameObject>();

        public CustomCircularLayout(Graph graph)
        {
            this.graph = graph;
        }

        public void Apply(int iteration)
        {
            LouvainCommunityAlgorithm louvain = new LouvainCommunityAlgorithm(graph);
            Dictionary<int, List<Vertex>> communityDictionary = louvain.FindCommunities();
            // The spheres of the previous call are replaced by the ones made below.
            clusterSpaces.ForEach(GameObject.Destroy);
            clusterSpaces.Clear();
            int i = 0;
            // The big circle's radius grows with the whole graph, so 30 vertices give 150.
            float mainRadius = graph.vertices.Count * 5;
            foreach (var community in communityDictionary)
            {
                // A unit sphere scaled by innerRadius has radius innerRadius / 2 = 5 × count. That
                // is the same radius SingleCircularLayout(vertices, center) uses for its ring.
                float innerRadius = community.Value.Count * 10;
                Vector3 center = GetCenter(i, communityDictionary.Values.Count, mainRadius, innerRadius);

                // A flattened sphere (z scale 0.1) marks each community.
                CreateClusterSpace(center, innerRadius);
                SingleCircularLayout singleCircularLayout = new SingleCircularLayout(community.Value, center);
                singleCircularLayout.Apply(iteration);


                i++;
            }
        }

        private void CreateClusterSpace(Vector3 pos, float radius)
        {
            GameObject cluster = GameObject.CreatePrimitive(PrimitiveType.Sphere);

            cluster.transform.position = pos;
            cluster.transform.localScale = new Vector3(radius, radius, 0.1f);
            cluster.GetComponent<Renderer>().material = Settings.Instance.clusterMaterial;
            clusterSpaces.Add(cluster);
        }

        public void UpdateGraph()
        {
            Apply(1);
        }

        /// <summary>
        /// Center i of total sits at angle 2πi/total, so center 1 of 4 on radius 150 lands at about
        /// (0, 150, 0).
        /// </summary>
        private Vector3 GetCenter(int i, int total, float mainRadius, float innerRadius)
        {
            float angle = i * Mathf.PI * 2 / total;
            return new Vector3(Mathf.Cos(angle) * mainRadius, Mathf.Sin(angle) * mainRadius, 0);
        }
    }
}
