/*
 * Checks the jobs a user runs on a loaded network. Each test drives Play with typed actions and
 * reads the result from Show text. The jobs covered are node info and neighbourhood highlighting,
 * the protein view, dragging, shortest path, Steiner trees, subnetwork searches, marking from a
 * file, reset, the mirrored visual settings panels and loading a new file. Selected and Faded are
 * the marks that a chosen node and a dimmed node carry in the listing. A few tests call graph
 * classes such as KouSTAlgorithm directly, or switch a setting through Settings.Instance.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GraphPackage;
using GraphPackage.SubnetworkAlgorithms;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The jobs on a loaded network, each played from typed actions.</summary>
    public class NetworkJobTests
    {
        /// <summary>
        /// Same six-protein network as MoreJobTests: EGFR links to GRB2, SRC and CBL, SRC links to
        /// CBL, and SOS1 lies between GRB2 and NOVEL1.
        /// </summary>
        const string Network = "EGFR,GRB2\nEGFR,SRC\nEGFR,CBL\nSRC,CBL\nGRB2,SOS1\nSOS1,NOVEL1";
        const string Selected = "_EmissionColor=RGBA(1.000, 0.000, 0.000, 1.000)";
        const string Faded = "material=VertexUnselect";

        static Play Loaded() => Play.Loaded(Play.TempFile(Network));

        [Fact]
        public void ClickingANodeHighlightsItsNeighbourhoodAndShowsItsParameters()
        {
            Play play = Loaded();
            // Clicking EGFR and waiting half a second fills the info text.
            play.Do("click EGFR", "wait 0.5");
            // Degree 3 counts GRB2, SRC and CBL. Closeness 0.625 equals 5/8: the five other nodes
            // lie at distances 1, 1, 1, 2 and 3, which sum to 8.
            Assert.Contains("text=\"NODE:\\tEGFR\\nNode Degree:\\t3\\nBetweenness Centrality:\\t0.733\\nCloseness Centrality:\\t0.625\\n\"", play.Show("InfoText"));
            // The node and its direct neighbour GRB2 are selected, while SOS1, two steps away, is
            // faded.
            Assert.Contains(Selected, play.Show("EGFR"));
            Assert.Contains(Selected, play.Show("GRB2"));
            Assert.Contains(Faded, play.Show("SOS1"));
            // Edges in the neighbourhood turn Unity's yellow at width 2, while an edge outside it
            // keeps its blue at alpha 0.1.
            Assert.Contains("startColor=RGBA(1.000, 0.920, 0.016, 1.000) endColor=RGBA(1.000, 0.920, 0.016, 1.000) width=2", play.Show("EGFR_GRB2"));
            Assert.Contains("startColor=RGBA(0.200, 0.600, 1.000, 0.100)", play.Show("SOS1_NOVEL1"));
        }

        [Fact]
        public void DoubleClickOpensTheProteinViewUnlessTheGeneHasNoRow()
        {
            Play play = Loaded();
            // Double-clicking EGFR opens its protein view and hides the network view. Return
            // brings the network back.
            play.Do("double EGFR", "wait 0.5");
            Assert.Contains("Protein names\\tEpidermal growth factor receptor", play.Show("ProteinInfo"));
            Assert.Contains("active=False", play.Show("NetworkView"));
            play.Do("click Return");
            Assert.Contains("currentView=NETWORK_VIEW", play.Show("GameManager"));
            Assert.Contains("active=True", play.Show("NetworkView"));

            // NOVEL1 has no row in the protein data, so a warning is logged and the view stays on
            // the network.
            Assert.Contains("Warning: ", play.Do("double NOVEL1", "wait 0.5"));
            Assert.Contains("currentView=NETWORK_VIEW", play.Show("GameManager"));
        }

        [Fact]
        public void DraggingMovesTheNodeWithTheLayoutOrOnlyItsEdges()
        {
            // Two communities are each laid out as their own circle. After dragging nodes, exactly
            // two community spheres must remain active.
            Play circles = Play.Loaded(Play.TempFile("A,B\nB,C\nA,C\nD,E\nE,F\nD,F\nC,D"), "click Layout", "toggle Circle per Community on");
            circles.Do("drag A 30 10", "drag B 5 5");
            Assert.Equal(2, circles.Do("tree").Split("\nSphere active=True").Length - 1);

            Play play = Loaded();
            Vector3 src = Play.Vector(play.Show("SRC"), "position");
            Vector3 egfr = Play.Vector(play.Show("EGFR"), "position");
            // With forces on, dragging SRC by 30 moves it more than 15 to the right and also moves
            // EGFR.
            play.Do("drag SRC 30 0");
            Assert.True(Play.Vector(play.Show("SRC"), "position").x - src.x > 15f);
            Assert.NotEqual(egfr, Play.Vector(play.Show("EGFR"), "position"));

            // With forces off while dragging, SRC moves by exactly the drag, EGFR stays put, and
            // the EGFR_SRC edge's end follows SRC.
            Settings.Instance.disableForceWhenDragging = true;
            src = Play.Vector(play.Show("SRC"), "position");
            egfr = Play.Vector(play.Show("EGFR"), "position");
            play.Do("drag SRC 0 20");
            Vector3 moved = Play.Vector(play.Show("SRC"), "position");
            Assert.Equal(src + new Vector3(0f, 20f, 0f), moved);
            Assert.Equal(egfr, Play.Vector(play.Show("EGFR"), "position"));
            Assert.Equal(moved, Play.Vector(play.Show("EGFR_SRC"), "to"));
        }

        [Fact]
        public void ShortestPathMarksThePathAndFadesTheRest()
        {
            Play play = Loaded();
            // Both end lists hold every node in file order. SOS1, GRB2, EGFR, CBL is the only
            // three-step route between the chosen ends.
            play.Do("click Menu", "click Find Shortest Path");
            Assert.Contains("options=[EGFR, GRB2, SRC, CBL, SOS1, NOVEL1]", play.Show("EndNode"));
            play.Do("choose StartNode SOS1", "choose EndNode CBL", "click Find");
            foreach (string node in new[] { "SOS1", "GRB2", "EGFR", "CBL" })
            {
                Assert.Contains(Selected, play.Show(node));
            }
            // SRC is off the path and faded. Path edges widen to 2, while the others keep 0.5.
            Assert.Contains(Faded, play.Show("SRC"));
            Assert.Contains("width=2", play.Show("GRB2_SOS1"));
            Assert.Contains("width=0.5", play.Show("EGFR_SRC"));
        }

        [Fact]
        public void SteinerTreeShowsOnlyTheTreeAndLeavesTheNetworkAsTheFileHasIt()
        {
            // A square: A and C are joined both through X and through B. With A, B and C as seeds
            // the tree is A-B-C, so X and its edge to A are hidden.
            Play play = Play.Loaded(Play.TempFile("A,X\nX,C\nA,B\nB,C"));
            play.Do("click Menu", "click Find Subnetwork", "toggle A on", "toggle C on", "toggle B on", "choose Algorithm Steiner Tree", "click Find");
            Assert.Contains("active=False", play.Show("X"));
            Assert.Contains("active=False", play.Show("A_X"));
            Assert.Contains("active=True", play.Show("A_B"));
            Assert.Contains("active=True", play.Show("B_C"));
            Assert.Contains("IsSelected=True", play.Show("C"));

            // After Reset, A again reports degree 2 (X and B), so finding the tree removed no
            // edges from the graph.
            play.Do("click Menu", "click Reset", "click A", "wait 0.5");
            Assert.Contains("Node Degree:\\t2", play.Show("InfoText"));
        }

        [Fact]
        public void KouSteinerTreeJoinsTheSeedsByTheShortestTree()
        {
            Play.Loaded(Play.TempFile("A,X\nX,C\nA,B\nB,C"));
            Graph graph = GameManager.Instance.GetGraphController().Graph;
            // Vertices are fetched by name, keeping the unsorted seed order A, C, B.
            var seeds = new[] { "A", "C", "B" }.Select(graph.GetVertex).ToList();
            var tree = new KouSTAlgorithm(graph, seeds).FindSteinerTree();
            // Each edge is written with its end names in alphabetical order, and the edges are
            // sorted, so neither direction nor order matters.
            Assert.Equal(new[] { "A,B", "B,C" }, tree.Select(e => string.Join(",", new[] { e.startVertex.name, e.endVertex.name }.OrderBy(n => n))).OrderBy(n => n));
            // After the algorithm runs, A's neighbours must still be X then B, their order in the
            // file.
            Assert.Equal(new[] { "X", "B" }, graph.GetVertex("A").neighbors.Select(v => v.name));
        }

        [Fact]
        public void AllPairsAndRandomWalkSubnetworks()
        {
            Play play = Loaded();
            play.Do("click Menu", "click Find Subnetwork");
            // The iterations slider shows only for Random Walk.
            Assert.Contains("active=False", play.Show("Iterations"));
            // Find with no seeds leaves the subnetwork panel open.
            play.Do("click Find");
            Assert.Contains("active=True", play.Show("SubnetworkPanel"));
            // With seeds SOS1 and CBL, GRB2 on the joining path stays shown, SRC is hidden, and
            // the seeds are marked as selected.
            play.Do("toggle SOS1 on", "toggle CBL on", "click Find");
            Assert.Contains("active=True", play.Show("GRB2"));
            Assert.Contains("active=False", play.Show("SRC"));
            Assert.Contains("IsSelected=True", play.Show("SOS1"));

            // Random Walk reveals its iterations slider and blend colour control.
            play.Do("click Menu", "click Find Subnetwork", "choose Algorithm Random Walk");
            Assert.Contains("active=True", play.Show("Iterations"));
            Assert.Contains("active=True", play.Show("BlendColor"));
            // With one iteration SRC stays visible, EGFR gets a blended emission colour, and the
            // legend appears with a 2 among the palette texts.
            play.Do("slide Iterations 1", "click Find");
            Assert.Contains("active=True", play.Show("SRC"));
            Assert.Contains("_EmissionColor=RGBA(0.360, 0.480, 0.800, 1.000)", play.Show("EGFR"));
            Assert.Contains("active=True", play.Show("Legend"));
            Assert.Contains("text=\"2\"", play.Do("tree Palette"));
        }

        [Fact]
        public void MarkSelectionsFromTheListOrAFile()
        {
            Play play = Loaded();
            // The bare path line answers the file browser that Select From File opens. The first
            // list entry, EGFR, must then show as on.
            play.Do("click Menu", "click Find Subnetwork", "click Select From File", Play.TempFile("EGFR,SOS1", ".txt"));
            Assert.Contains("isOn=True", play.Show("SubnetworkPanel/NodeList/Viewport/Content/OptionToggle(Clone)"));
            // Mark Selections selects just the checked nodes, not their neighbours.
            play.Do("click Mark Selections");
            Assert.Contains(Selected, play.Show("EGFR"));
            Assert.Contains(Selected, play.Show("SOS1"));
            Assert.DoesNotContain(Selected, play.Show("GRB2"));
        }

        [Fact]
        public void ResetShowsEverythingAgainAndRestoresTheDegreeLegend()
        {
            // Node Color by Degree is switched on before Create, so Reset must bring back the
            // degree colours and legend.
            Play play = Play.Loaded(Play.TempFile(Network), "click Nodes", "toggle Node Color by Degree on");
            play.Do("click Menu", "click Find Subnetwork", "toggle SOS1 on", "toggle CBL on", "click Find");
            play.Do("click Menu", "click Find Subnetwork", "choose Algorithm Random Walk", "click Find");
            // The random walk legend carries 0.2 among its texts.
            Assert.Contains("text=\"0.2\"", play.Do("tree Palette"));
            play.Do("click Menu", "click Reset");
            // Reset must show SRC again, unselected, with the Node material and its degree colour
            // restored, and must return edge width to 0.5.
            string src = play.Show("SRC");
            Assert.Contains("active=True", src);
            Assert.Contains("IsSelected=False", src);
            Assert.Contains("material=Node", src);
            Assert.Contains("_EmissionColor=RGBA(0.173, 0.482, 0.714, 1.000)", src);
            Assert.Contains("width=0.5", play.Show("SOS1_NOVEL1"));
            // The degree legend, with its 3, replaces the random walk legend.
            string legend = play.Do("tree Palette");
            Assert.Contains("text=\"3\"", legend);
            Assert.DoesNotContain("text=\"0.2\"", legend);
        }

        [Fact]
        public void VisualSettingsAndTheirPinnedCopyFollowEachOther()
        {
            Play play = Loaded();
            // Switching Node Names off in the settings panel also turns off the pinned copy's
            // toggle and hides the labels.
            play.Do("click Menu", "click Visual Settings", "toggle Node Names off");
            Assert.Contains("isOn=False", play.Show("PinnedPanel/NodeNamesToggle"));
            Assert.Contains("active=False", play.Show("EGFR/Label"));
            // The other direction works too: the pinned frame toggle updates the panel's toggle
            // and hides the frame object.
            play.Do("toggle PinnedPanel/DisplayFrameToggle off");
            Assert.Contains("isOn=False", play.Show("VisualSettingsPanel/DisplayFrameToggle"));
            Assert.Contains("active=False", play.Show("wireObject"));
            // Viewer choices mirror the same way across both panels.
            play.Do("toggle First Person Viewer on");
            Assert.Contains("active=True", play.Show("FirstPersonViewer"));
            Assert.Contains("isOn=True", play.Show("PinnedPanel/Viewers/FirstPersonViewerToggle"));
            play.Do("toggle PinnedPanel/Viewers/DefaultViewerToggle on");
            Assert.Contains("active=True", play.Show("Main Camera"));
            Assert.Contains("isOn=True", play.Show("VisualSettingsPanel/Viewers/DefaultViewerToggle"));
            // Unpin and Pin flip the pinned panel's flag.
            play.Do("click Unpin");
            Assert.Contains("isPinned=False", play.Show("PinnedPanel"));
            play.Do("click Pin");
            Assert.Contains("isPinned=True", play.Show("PinnedPanel"));
        }

        [Fact]
        public void LoadNewReloadsTheSceneAndOpensTheLoadPanel()
        {
            Play play = Loaded();
            // Confirming Load New reloads the StandaloneVersion scene, which shows in the output,
            // and opens the load panel.
            Assert.Contains("Scene StandaloneVersion", play.Do("click Menu", "click Load New", "click Yes"));
            Assert.Contains("active=True", play.Show("LoadPanel"));
            play.Do("type FilePath " + Play.TempFile("P1,P2\nP2,P3"), "click Create");
            string nodes = play.Do("tree Nodes");
            // The new file has three nodes, so the tree shows three tag=node entries and none from
            // the old network.
            Assert.Equal(3, Regex.Matches(nodes, " tag=node").Count);
            Assert.DoesNotContain("EGFR", nodes);
        }
    }
}
