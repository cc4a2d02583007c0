/*
 * Graph edge linking two vertices, with an integer weight and an optional EdgeObject reference.
 */
using UnityEngine;

namespace GraphPackage
{
    public class Edge
    {

        public Vertex startVertex;
        public Vertex endVertex;
        public string name;
        public int weight;

        public EdgeObject edgeObject;


        public Edge(Vertex start, Vertex end, int distance)
        {
            startVertex = start;
            endVertex = end;
            weight = distance;
            // Built from both endpoint names, so "A" to "B" gives "A_B". Both vertices must be
            // non-null here.
            name = start.name + "_" + end.name;
        }
    }
}
