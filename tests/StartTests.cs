/*
 * End-to-end tests that drive the running app through Play, which takes text commands such as
 * click, type, toggle and slide and returns a log. Show and "tree" describe scene objects as text,
 * which the tests search with string and regex checks. The tests cover choosing a platform,
 * logging in, loading a network file with display settings and layouts, and falling back to the
 * built-in network when the file cannot be read.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GraphPackage;
using GraphPackage.ShortestPathAlgorithms;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The first jobs: launch, log in, load a network.</summary>
    public class StartTests
    {
        /// <summary>
        /// The marker is a regular expression, so parentheses in object names must be escaped, as
        /// in the PaletteItem(Clone) count.
        /// </summary>
        static int Count(string tree, string marker) => Regex.Matches(tree, marker).Count;

        [Fact]
        public void LaunchOpensTheDesktopOrTheVrVersionWithTheChosenSky()
        {
            Assert.Contains("Scene StandaloneVersion", new Play().Do("click PC"));

            Play vr = new Play();
            // The environment is chosen before clicking VR, and the VR scene must open with that
            // sky active.
            Assert.Contains("Scene VRVersion", vr.Do("choose EnvironmentDropdown Blue Wireframe", "click VR"));
            Assert.Contains("active=True", vr.Show("blue_wireframe_environment"));
            string skies = vr.Show("Main Camera");
            // Exactly one gradient sky camera may be enabled.
            Assert.Equal(1, Count(skies, "GradientSkyCamera enabled=True"));
            Assert.Contains("enabled=True mesh colors=[RGBA(0.010, 0.030, 0.200, 1.000)", skies);
        }

        [Fact]
        public void WebLoginWarnsOnAWrongPasswordAndOpensTheWebVersion()
        {
            Play web = new Play("--web");
            Assert.Contains("active=False", web.Show("Warning"));
            // A wrong password must keep the app out of the web scene and show the warning.
            Assert.DoesNotContain("Scene WebGLVersion", web.Do("type Username reviewer", "type Password secret", "click Login"));
            Assert.Contains("active=True", web.Show("Warning"));
            // Typing in the password field hides the warning again before the next login attempt.
            web.Do("type Password <PASSWORD>");
            Assert.Contains("active=False", web.Show("Warning"));
            Assert.Contains("Scene WebGLVersion", web.Do("click Login"));

            // A file path that does not exist still ends in a network: the 83 nodes of the
            // built-in one.
            web.Do("click Menu", "click Load", "type FilePath /nonexistent.csv", "click Create");
            Assert.Equal(83, Count(web.Do("tree Nodes"), " tag=node"));
        }

        [Fact]
        public void LoadingAFileBuildsTheNetworkWithTheChosenSettings()
        {
            // Five edge lines among five genes. EGFR has three neighbours and SOS1 has one, so
            // colour and size by degree must set them apart.
            string file = Play.TempFile("EGFR,GRB2\nEGFR,SRC\nEGFR,CBL\nSRC,CBL\nGRB2,SOS1");
            Play play = Play.Loaded(file, "click Nodes", "slide NodeSize 8", "slide FontSize 30",
                "click NodeColor/ColorImage", "color NodeColor 1 0 0", "click NodeColor/ColorPicker/CloseButton",
                "toggle Node Color by Degree on", "toggle Node Size by Degree on", "click Layout", "toggle Single Circle on");
            string log = play.Do();

            string nodes = play.Do("tree Nodes");
            Assert.Equal(5, Count(nodes, " tag=node"));
            Assert.Equal(5, Count(play.Do("tree Edges"), "LineRenderer from="));
            Assert.Contains("TextMeshPro text=\"EGFR\" color=RGBA(1.000, 1.000, 1.000, 1.000) fontSize=30", nodes);

            string egfr = play.Show("EGFR");
            // Node size 8 scaled by EGFR's degree of 3 over 10 gives 2.4 on each axis.
            Assert.Equal(new Vector3(8f * 3 / 10, 8f * 3 / 10, 8f * 3 / 10), Play.Vector(egfr, "scale"));
            // With colour by degree on, EGFR and the degree-1 SOS1 get different palette colours.
            Assert.Equal("RGBA(0.000, 0.651, 0.792, 1.000)", Play.Value(egfr, "_EmissionColor"));
            Assert.Equal("RGBA(0.173, 0.482, 0.714, 1.000)", Play.Value(play.Show("SOS1"), "_EmissionColor"));
            // The single-circle layout puts nodes on a flat ring with a radius of 12.5 in the z =
            // 0 plane.
            Vector3 position = Play.Vector(egfr, "position");
            Assert.Equal(12.5f, position.magnitude, 2);
            Assert.Equal(0f, position.z);

            Assert.Contains("active=True", play.Show("Legend"));
            Assert.Equal(10, Count(play.Do("tree Palette"), "PaletteItem\\(Clone\\) active=True"));
            Assert.Equal(12, Count(play.Do("tree wireObject"), "LineRenderer"));
            Assert.Contains("interactable=True", play.Show("ShortestPathBtn"));
            // After loading, the load button is switched off and the load-new button takes its
            // place.
            Assert.Contains("(self off)", play.Show("LoadPanelBtn"));
            Assert.DoesNotContain("(self off)", play.Show("LoadNewPanelBtn"));
            Assert.Contains("isPinned=True", play.Show("PinnedPanel"));
        }

        [Fact]
        public void LayoutsPlaceTheNodesAndTheLoadTimeIsLogged()
        {
            string file = Play.TempFile("A,B\nB,C\nA,C\nD,E\nE,F\nD,F\nC,D");
            Play forces = new Play();
            string log = forces.Do("click PC", "click Menu", "click Load", "click Browse", file, "click Create");
            // The log must carry a clock time with fractional seconds, which is the recorded load
            // time.
            Assert.Matches(@"\d\d:\d\d:\d\d\.\d+", log);
            foreach (string node in new[] { "A", "B", "C", "D", "E", "F" })
            {
                Vector3 p = Play.Vector(forces.Show(node), "position");
                // The force layout must keep every node within 50 units of the origin on each
                // axis.
                Assert.True(Mathf.Abs(p.x) <= 50 && Mathf.Abs(p.y) <= 50 && Mathf.Abs(p.z) <= 50, node + " outside the frame: " + p);
            }

            // The two triangles become two communities, each laid out on its own circle.
            Play communities = Play.Loaded(file, "click Layout", "toggle Circle per Community on");
            string spheres = communities.Do("tree Sphere");
            Assert.Equal(new Vector3(30f, 0f, 0f), Play.Vector(spheres, "position"));
            // A sits 15 units from the community sphere at (30, 0, 0), and E sits 15 units from
            // the mirror point (-30, 0, 0).
            Assert.Equal(15f, Vector3.Distance(Play.Vector(communities.Show("A"), "position"), new Vector3(30f, 0f, 0f)), 3);
            Assert.Equal(15f, Vector3.Distance(Play.Vector(communities.Show("E"), "position"), new Vector3(-30f, 0f, 0f)), 3);

            Play unreadable = Play.Loaded("/nonexistent/network.csv");
            Assert.Equal(83, Count(unreadable.Do("tree Nodes"), " tag=node"));
        }

        [Fact]
        public void FloydWarshallFindsAPathOrNoneOnTheLoadedNetwork()
        {
            Play.Loaded(Play.TempFile("A,B\nB,C\nC,D\nA,E\nE,D\nX,Y"));
            // The algorithm runs on the graph the app built from the file, taken from the game
            // manager after loading.
            Graph graph = GameManager.Instance.GetGraphController().Graph;
            FloydWarshalAlgorithm floyd = new FloydWarshalAlgorithm(graph);
            ShortestPath path = floyd.FindShortestPath(graph.GetVertex("A"), graph.GetVertex("D"));
            Assert.True(path.hasPath);
            Assert.Equal(new[] { "A", "E", "D" }, path.vertexList.Select(v => v.name));
            // Y belongs only to the separate X-Y pair, so no path reaches it from A.
            Assert.False(floyd.FindShortestPath(graph.GetVertex("A"), graph.GetVertex("Y")).hasPath);
        }
    }
}
