/*
 * Unit tests that check graph construction, graph algorithms, colour palettes and tabular file
 * reading directly, without starting the app. Most tests write edge lists to a temporary file
 * through FromLines and check exact vertex names, counts and numeric results. Where the order of a
 * result is not part of the rule being checked, results are sorted before comparison.
 */
using System.Collections.Generic;
using System.Linq;
using BionetXR.UI.ColorPalette;
using GraphPackage;
using GraphPackage.NetworkParameters;
using GraphPackage.ShortestPathAlgorithms;
using GraphPackage.SubnetworkAlgorithms;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The graph rules and data reading that the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a graph from comma-separated edge lines written to a temporary file. The limit is
        /// the vertex cap passed on to CreateFromFile, and the default of 100 leaves every small
        /// test graph whole.
        /// </summary>
        static Graph FromLines(string lines, int limit = 100)
        {
            File file = new File(Play.TempFile(lines), true);
            // Asserting the load here makes a read failure fail at this point, rather than letting
            // CreateFromFile run on an unloaded file.
            Assert.True(file.Load());
            Graph graph = new Graph();
            graph.CreateFromFile(file, limit);
            return graph;
        }

        static string Names(IEnumerable<Vertex> vertices) => string.Join(",", vertices.Select(v => v.name));

        [Fact]
        public void BfsFindsTheShortestHopPathOrReportsNone()
        {
            // A-E-D takes two hops and A-B-C-D takes three, so breadth-first search must return
            // the shorter one. X and Y form a separate component.
            Graph graph = FromLines("A,B\nB,C\nC,D\nA,E\nE,D\nX,Y");
            BFS bfs = new BFS(graph);

            ShortestPath path = bfs.FindShortestPath(graph.GetVertex("A"), graph.GetVertex("D"));
            Assert.True(path.hasPath);
            Assert.Equal("A,E,D", Names(path.vertexList));
            // The distance counts edges, not vertices: three vertices on the path give 2.
            Assert.Equal(2, path.GetDistance());

            ShortestPath none = bfs.FindShortestPath(graph.GetVertex("A"), graph.GetVertex("X"));
            Assert.False(none.hasPath);

            // A path from a vertex to itself exists and holds only that vertex.
            ShortestPath self = bfs.FindShortestPath(graph.GetVertex("A"), graph.GetVertex("A"));
            Assert.True(self.hasPath);
            Assert.Equal("A", Names(self.vertexList));
        }

        [Fact]
        public void NetworkParametersOfASmallGraph()
        {
            // In this star, A touches three of the other three vertices, so its normalised degree
            // is 3/3 = 1. The degrees 3+2+2+1 = 8 over 4 vertices give the average of 2.
            Graph star = FromLines("A,B\nA,C\nA,D\nB,C");
            Assert.Equal(3, star.GetVertex("A").NodeDegree);
            Assert.Equal(1f, star.GetVertex("A").NormalizedNodeDegree);
            Assert.Equal(2f, NodeDegree.GetAverageDegree(star));

            Graph path = FromLines("A,B\nB,C\nC,D");
            // On the path A-B-C-D, B's distances are 1, 1 and 2, so 3 divided by 4 gives 0.75. A's
            // distances are 1, 2 and 3, so 3/6 gives 0.5.
            Assert.Equal(0.75f, path.GetVertex("B").ClosenessCentrality);
            Assert.Equal(0.5f, path.GetVertex("A").ClosenessCentrality);
            // Betweenness is compared to four decimal places because float division does not land
            // exactly on 5/6.
            Assert.Equal(5f / 6f, path.GetVertex("B").BetwennessCentrality, 4);
            Assert.Equal(0.5f, path.GetVertex("A").BetwennessCentrality, 4);
            // A cannot reach C or D in a disconnected graph, and the expected closeness is then 0.
            Assert.Equal(0f, FromLines("A,B\nC,D").GetVertex("A").ClosenessCentrality);
        }

        [Fact]
        public void LoadingStopsOnceTheVertexLimitIsPassed()
        {
            // With a limit of 2, the first line brings the count to 2, which is not past the
            // limit. The second line reaches 4, and loading stops there, so E through H are never
            // added.
            Graph graph = FromLines("A,B\nC,D\nE,F\nG,H", 2);
            Assert.Equal("A,B,C,D", Names(graph.vertices));
            Assert.Equal(2, graph.edges.Count);

            // B,A and a repeated A,B name the same undirected edge, so A keeps a single neighbour.
            Graph repeated = FromLines("A,B\nB,A\nA,B");
            Assert.Equal(2, repeated.vertices.Count);
            Assert.Single(repeated.GetVertex("A").neighbors);

            Graph builtIn = new Graph();
            builtIn.CreateDefaultNetwork();
            // A graph with no file argument uses the built-in network. The app tests expect the
            // same 83 nodes when a file cannot be read.
            Assert.Equal(83, builtIn.vertices.Count);
            Assert.Equal(106, builtIn.edges.Count);
            Assert.Equal(12, builtIn.GetVertex("EGFR").NodeDegree);
        }

        [Fact]
        public void DistanceAdjacencyAndNormalisedMatrices()
        {
            Graph graph = FromLines("A,B\nB,C");
            int[,] distance = graph.GetDistanceMatrix();
            // Unreachable pairs hold int.MaxValue rather than a count, so code that sums distances
            // must skip them.
            Assert.Equal(new[,] { { 0, 1, int.MaxValue }, { 1, 0, 1 }, { int.MaxValue, 1, 0 } }, distance);
            Assert.Equal(new[,] { { 1, 1, 0 }, { 1, 1, 1 }, { 0, 1, 1 } }, graph.GetAdjacencyMatrix());
            // The adjacency matrix counts each vertex as adjacent to itself. In the normalised
            // form, each column is divided by that vertex's degree: B's two neighbours turn its
            // column into 0.5, while A and C, with one each, keep 1.
            Assert.Equal(new[,] { { 1f, 0.5f, 0f }, { 1f, 0.5f, 1f }, { 0f, 0.5f, 1f } }, graph.GetNormalizedAdjacencyMatrix());
            graph.AddEdge(graph.GetVertex("A"), graph.GetVertex("C"), 1);
            // A later call picks up the new edge, so the distance from A to C drops from
            // unreachable to 1.
            Assert.Equal(1, graph.GetDistanceMatrix()[0, 2]);
        }

        [Fact]
        public void KruskalTakesTheLightEdgesAndSpansAForest()
        {
            Graph graph = new Graph();
            Vertex a = new Vertex("A", graph), b = new Vertex("B", graph), c = new Vertex("C", graph), d = new Vertex("D", graph), e = new Vertex("E", graph);
            foreach (Vertex v in new[] { a, b, c, d, e })
            {
                graph.AddVertex(v);
            }
            // A-C weighs 5 and would close the cycle A-B-C, which the edges of weight 1 and 2
            // already connect. D-E is disconnected from the rest, so the result is a forest rather
            // than a single tree.
            graph.AddEdge(a, c, 5);
            graph.AddEdge(a, b, 1);
            graph.AddEdge(b, c, 2);
            graph.AddEdge(d, e, 1);

            List<Edge> forest = KruskalMSTAlgorithm.FindMST(graph);
            // Edge names join their endpoint names with an underscore. The names are sorted
            // because the order in which edges are picked is not checked.
            Assert.Equal(new[] { "A_B", "B_C", "D_E" }, forest.Select(x => x.name).OrderBy(x => x));
        }

        [Fact]
        public void NetworkPropagationRanksFromTheSeedsAndRepeats()
        {
            Graph graph = FromLines("A,B\nB,C");
            Dictionary<Vertex, float> first = new NetworkPropagation(graph, new List<Vertex> { graph.GetVertex("A") }, 1).GetRankedNodes();
            // The keys come back in rank order: the seed A and its neighbour B score 1, and C, two
            // hops away, scores 0.
            Assert.Equal("A,B,C", Names(first.Keys));
            Assert.Equal(new[] { 1f, 1f, 0f }, first.Values);

            List<Vertex> seeds = new List<Vertex> { graph.GetVertex("B") };
            Dictionary<Vertex, float> once = new NetworkPropagation(graph, seeds, 2).GetRankedNodes();
            // Two runs with the same seeds and parameter must give identical values.
            Dictionary<Vertex, float> again = new NetworkPropagation(graph, seeds, 2).GetRankedNodes();
            Assert.Equal(0.25f, once[graph.GetVertex("A")]);
            Assert.Equal(once.Values, again.Values);
        }

        [Fact]
        public void LouvainSplitsTwoTrianglesJoinedByOneEdge()
        {
            Graph graph = FromLines("A,B\nB,C\nA,C\nD,E\nE,F\nD,F\nC,D");
            // Z is added after loading with no edges, so it must form a community of its own. The
            // C-D bridge must not merge the two triangles.
            graph.AddVertex(new Vertex("Z", graph));
            List<string> communities = new LouvainCommunityAlgorithm(graph).FindCommunities().Values
                .Select(members => string.Join(",", members.Select(v => v.name).OrderBy(n => n))).OrderBy(x => x).ToList();
            Assert.Equal(new[] { "A,B,C", "D,E,F", "Z" }, communities);
        }

        [Fact]
        public void ColorPaletteBandsAndGeneratedColours()
        {
            // Five colours over 0 to 10 give five bands of width 2, with upper bounds 2, 4, 6, 8
            // and 10.
            ColorPalette palette = new ColorPalette(new List<Color> { Color.red, Color.green, Color.blue, Color.white, Color.black }, 0f, 10f);
            Assert.Equal(Color.red, palette.GetColorOfValue(1f));
            // 5 falls in the third band (4, 6], which is blue. 10 hits the last upper bound, which
            // counts as inside, so it gives black.
            Assert.Equal(Color.blue, palette.GetColorOfValue(5f));
            Assert.Equal(Color.black, palette.GetColorOfValue(10f));
            Assert.Equal(new[] { 2f, 4f, 6f, 8f, 10f }, palette.GetPaletteAsDictionary().Values);

            // Four steps from black to white advance by 1/4 each and stop before white itself.
            List<Color> greys = ColorListGenerator.GetGradientColorList(Color.black, Color.white, 4);
            Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f }, greys.Select(c => c.r));

            // Three-digit, six-digit and eight-digit hex codes are accepted, and "nope" is
            // dropped, so ten codes give nine colours.
            List<string> codes = new List<string> { "#000", "#FFFFFF", "#FF000080", "nope", "#111", "#222", "#333", "#444", "#555", "#666" };
            List<Color> parsed = ColorListGenerator.GetPredefinedGradientColorList(codes);
            Assert.Equal(9, parsed.Count);
            // The last byte of #FF000080 is the alpha, 0x80 = 128, scaled to 128/255.
            Assert.Equal(new Color(1f, 0f, 0f, 128f / 255f), parsed[2]);
        }

        [Fact]
        public void FileAndDataframeReadHeadersSeparatorsAndMissingFiles()
        {
            // The first line is a header, and cells are split on tabs, so the long name keeps its
            // spaces.
            File withHeader = new File(Play.TempFile("Gene\tName\nEGFR\tEpidermal growth factor receptor\nSRC\tKinase", ".txt"), true, new[] { '\t' });
            Assert.True(withHeader.Load());
            Dataframe df = withHeader.GetDataframe();
            Assert.Equal(1, df.GetIndex("SRC", "Gene"));
            // GetIndex gives the data row where a value appears in the named column, or -1 when it
            // does not appear. Row 0 is the first line after the header.
            Assert.Equal(-1, df.GetIndex("CBL", "Gene"));
            Assert.Equal(new[] { "EGFR", "Epidermal growth factor receptor" }, df.GetRow(0));

            // With no header, column names are generated from Column1 upward, and the first line
            // counts as data row 0.
            File noHeader = new File(Play.TempFile("A,B,C\nD,E,F"), false);
            Assert.True(noHeader.Load());
            Dataframe plain = noHeader.GetDataframe();
            Assert.Equal(new[] { "Column1", "Column2", "Column3" }, plain.GetColumnNames());
            Assert.Equal(new[] { "D", "E", "F" }, plain.GetRow(1));

            // A path that does not exist makes Load return false and leaves the file marked as not
            // loaded, without throwing.
            File missing = new File("/nonexistent/network.csv", true);
            Assert.False(missing.Load());
            Assert.False(missing.isFileLoaded);
        }
    }
}
