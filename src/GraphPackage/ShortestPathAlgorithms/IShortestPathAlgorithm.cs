/*
 * Contract for finding a ShortestPath from a start Vertex to an end Vertex.
 */
namespace GraphPackage.ShortestPathAlgorithms
{
    public interface IShortestPathAlgorithm
    {
        ShortestPath FindShortestPath(Vertex start, Vertex end);
    }
}
