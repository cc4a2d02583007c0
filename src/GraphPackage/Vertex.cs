/*
 * Represents one graph node: its name, its owning graph, its scene object, and lists of adjacent
 * vertices and touching edges filled by Graph.AddEdge. Degree and centrality values are computed
 * on first read through NetworkParameters helpers and then kept.
 */
using GraphPackage.NetworkParameters;
using System;
using System.Collections.Generic;

namespace GraphPackage
{
    [Serializable]
    public class Vertex
    {
        public string name;
        public VertexObject vertexObject;
        public Graph graph;
        /// <summary>
        /// Empty until the first edge touches the vertex, so an isolated vertex has empty lists.
        /// </summary>
        public List<Vertex> neighbors { get; private set; }
        public List<Edge> incidentEdges { get; private set; }


        /// <summary>
        /// MaxValue marks a value not yet computed. Nothing in this class resets it, so a metric
        /// read before further edges are added keeps its old value.
        /// </summary>
        private int nodeDegree = int.MaxValue;
        private float normalizedNodeDegree = float.MaxValue;
        private float betwennessCentrality = float.MaxValue;
        private float closenessCentrality = float.MaxValue;
        public int NodeDegree {
            get
            {
                if(nodeDegree == int.MaxValue)
                    nodeDegree = NetworkParameters.NodeDegree.GetNodeDegree(this);
                return nodeDegree;
            } 
        }
        public float NormalizedNodeDegree { 
            get
            {
                if(normalizedNodeDegree >= float.MaxValue)
                    normalizedNodeDegree = NetworkParameters.NodeDegree.GetNormalizedNodeDegree(this, graph);
                return normalizedNodeDegree;
            } 
        }
        public float BetwennessCentrality { 
            get
            {
                if(betwennessCentrality >= float.MaxValue)
                    betwennessCentrality = BetweennessCentrality.GetValue(graph, this);
                return betwennessCentrality;
            }
        }
        public float ClosenessCentrality { 
            get 
            {
                if(closenessCentrality >= float.MaxValue)
                    closenessCentrality = NetworkParameters.ClosenessCentrality.GetValue(graph, this);
                return closenessCentrality;
            }
        }
        

        public Vertex(string name, Graph graph)
        {
            this.name = name;
            this.graph = graph;
            neighbors = new List<Vertex>();
            incidentEdges = new List<Edge>();
        }
        /// <summary>
        /// Ignores a vertex already in the list, so repeated edges between the same pair add the
        /// neighbor only once.
        /// </summary>
        public void UpdateNeighbors(Vertex vertex)
        {
            if (!neighbors.Contains(vertex))
                neighbors.Add(vertex);
        }
        /// <summary>
        /// Adds without a duplicate check, so each parallel edge appears here once per AddEdge
        /// call.
        /// </summary>
        public void UpdateConnectedEdges(Edge edge)
        {
            incidentEdges.Add(edge);
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes the caller makes show up in the vertex.
        /// </summary>
        public List<Vertex> GetNeighbors()
        {
            return neighbors;
        }
    }
}
