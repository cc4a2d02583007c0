/*
 * Plays whole user journeys through the Play harness and checks what the host shows afterwards:
 * camera and viewer motion, export to JSON and import back, PDB download from a local HTTP server,
 * the log overlay, how mouse presses are classed, menu panels and UI widgets, the VR scene, and
 * community spheres. Several tests build the six-protein network in Network through Loaded, act
 * with typed lines, then read positions and colours out of Show text with Play.Vector. Some reach
 * past the UI into GameManager.Instance and the graph classes when a value is not on screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GraphPackage;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Moving around, export and import, PDB download, log overlay, mouse, UI pieces, VR.</summary>
    public class MoreJobTests
    {
        /// <summary>
        /// Six proteins and six edges: EGFR links to GRB2, SRC and CBL, SRC links to CBL, and SOS1
        /// hangs off GRB2 with NOVEL1 one step further.
        /// </summary>
        const string Network = "EGFR,GRB2\nEGFR,SRC\nEGFR,CBL\nSRC,CBL\nGRB2,SOS1\nSOS1,NOVEL1";

        /// <summary>
        /// Each call loads the network from a fresh temporary file through the standard PC build.
        /// </summary>
        static Play Loaded() => Play.Loaded(Play.TempFile(Network));

        [Fact]
        public void CameraPansZoomsAndOrbitsOnlyWhileNoMenuPanelIsOpen()
        {
            Play play = Loaded();
            play.Do("key RightArrow 0.5", "scroll 0.1");
            // After half a second of right arrow and a 0.1 scroll, the test expects x at -50 and z
            // at -145, with y left at 0.
            Assert.Equal(new Vector3(-50f, 0f, -145f), Play.Vector(play.Show("Main Camera"), "position"));
            // Dragging with the left button, 50 along x over half a second, must turn the camera
            // more than 30 degrees about y.
            play.Do("mouse 0 down", "move 50 0 0.5", "mouse 0 up");
            string camera = play.Show("Main Camera");
            Assert.True(Play.Vector(camera, "rotation").y > 30f);
            // Labels are expected to carry exactly the camera's rotation.
            Assert.Equal(Play.Vector(camera, "rotation"), Play.Vector(play.Show("EGFR/Label"), "rotation"));

            Vector3 before = Play.Vector(play.Show("Main Camera"), "position");
            // With the Visual Settings panel open, keys, scroll and a node click must all be
            // ignored: the camera stays put and no info panel opens.
            play.Do("click Menu", "click Visual Settings", "key UpArrow 0.5", "scroll 0.1", "click EGFR", "wait 0.5");
            Assert.Equal(before, Play.Vector(play.Show("Main Camera"), "position"));
            Assert.Contains("active=False", play.Show("InfoPanel"));

            // Once the panel is closed, in first person view a move of 30 and half a second of W
            // must yaw the viewer to 9 degrees, checked to two decimals, and carry it more than 9
            // units from the origin.
            play.Do("toggle First Person Viewer on", "click Close", "move 30 0", "key W 0.5");
            string viewer = play.Show("FirstPersonViewer");
            Assert.Equal(9f, Play.Vector(viewer, "rotation").y, 2);
            Assert.True(Play.Vector(viewer, "position").magnitude > 9f);
        }

        [Fact]
        public void ExportWritesTheShownNetworkAndImportShowsItAgain()
        {
            // Export writes network.json into the Desktop folder read below, so the test first
            // makes sure one exists beneath the user profile.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop"));
            Play play = Loaded();
            // Four spheres and three lines fit the path SOS1, GRB2, EGFR, CBL, the shortest join
            // of the two seeds in Network. Key E exports what is shown.
            play.Do("click Menu", "click Find Subnetwork", "toggle SOS1 on", "toggle CBL on", "click Find", "key E");
            string json = System.IO.File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "network.json"));
            ExportImport.NetworkModel model = JsonUtility.FromJson<ExportImport.NetworkModel>(json);
            Assert.Equal(4, model.modelSphereObjects.Count);
            Assert.Equal(3, model.modelLineObjects.Count);
            Vector3 sos1 = Play.Vector(play.Show("SOS1"), "position");
            // The exported SOS1 entry must keep its on-screen position within 0.01, the seed's red
            // colour, and a size of 5 on each axis.
            Assert.Contains(model.modelSphereObjects, s => Vector3.Distance(s.position, sos1) < 0.01f && s.color == Color.red && s.sphereSize == new Vector3(5f, 5f, 5f));
            // JsonUtility writes a Vector3 as a nested object with x, y and z fields, and this
            // checks that form.
            Assert.Contains("\"position\":{\"x\":", json);

            string path = Play.TempFile(json, ".json");
            // A second session, started with --import and the file's path, rebuilds the scene from
            // the JSON alone.
            Play imported = new Play("--import", path);
            string scene = imported.Do("tree");
            foreach (ExportImport.ModelSphereObject s in model.modelSphereObjects)
            {
                // Each sphere must come back active at its saved position, unrotated, with its
                // saved size as its scale.
                Assert.Contains("Sphere active=True position=" + s.position + " rotation=(0.00, 0.00, 0.00) scale=" + s.sphereSize, scene);
            }
            // The red seed is expected to come back with this emission colour, alpha included.
            Assert.Contains("_EmissionColor=RGBA(2.000, 0.000, 0.000, 2.000)", scene);
            // Splitting on the header of an active Line entry gives one more piece than there are
            // lines, so three lines give four pieces.
            Assert.Equal(3, scene.Split("\nLine active=True").Length - 1);
            // The first saved edge thickness must reappear as a line width.
            Assert.Contains("width=" + model.modelLineObjects[0].thickness, scene);
        }

        [Fact]
        public async Task PdbDownloadSavesTheEntryOrLogsTheHttpError()
        {
            // Binding a listener to port 0 lets the system pick a free port, which is read and
            // then released for the HTTP server.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // A worker thread serves exactly two requests. The path /TST1.pdb gets status 200 and
            // a three-line PDB body, and any other path gets 404 and a short text.
            Task serving = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = server.GetContext();
                    bool found = context.Request.Url.AbsolutePath == "/TST1.pdb";
                    context.Response.StatusCode = found ? 200 : 404;
                    byte[] body = Encoding.UTF8.GetBytes(found ? "HEADER    TEST PROTEIN\nATOM      1  N   MET A   1\nEND\n" : "not found");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });

            Play play = Play.Loaded(Play.TempFile("A,B"));
            // The server answers 200 only for /TST1.pdb, so the host is expected to request this
            // base address plus the id plus .pdb.
            GameManager.Instance.GetComponent<PDBFile>().downloadUrl = "http://127.0.0.1:" + port + "/";
            string pdb = Path.Combine(Application.persistentDataPath, "TST1.pdb");
            // Deleting any earlier copy means the file read below can only come from this
            // download.
            System.IO.File.Delete(pdb);
            GameManager.Instance.DownloadPDBFile("TST1");
            // A tenth of a second of play gives the download time to finish and log its save
            // message.
            Assert.Contains("Download saved to: ", play.Do("wait 0.1"));
            Assert.StartsWith("HEADER    TEST PROTEIN", System.IO.File.ReadAllText(pdb));
            // The same text must also land in TST1.txt beside the .pdb file.
            Assert.Equal(System.IO.File.ReadAllText(pdb), System.IO.File.ReadAllText(Path.Combine(Application.persistentDataPath, "TST1.txt")));

            System.IO.File.Delete(Path.Combine(Application.persistentDataPath, "NONE.pdb"));
            GameManager.Instance.DownloadPDBFile("NONE");
            // For the 404, the log must hold the HTTP status line, and no NONE.pdb may be left
            // behind.
            Assert.Contains("HTTP/1.1 404 Not Found", play.Do("wait 0.1"));
            Assert.False(System.IO.File.Exists(Path.Combine(Application.persistentDataPath, "NONE.pdb")));
            // WaitAsync throws TimeoutException after five seconds, so the test also fails if the
            // server did not answer both requests.
            await serving.WaitAsync(TimeSpan.FromSeconds(5));
        }

        [Fact]
        public void LogOverlayShowsTheNewestFirstAndClears()
        {
            Play play = Loaded();
            // E exports, logging a start message and an end message. Space then opens the log
            // overlay drawn by the GameManager.
            play.Do("key E", "key Space");
            string overlay = play.Show("GameManager");
            // The label lists the newest message first, with an empty line between messages.
            // Newlines inside the label appear escaped as a backslash and n.
            Assert.Contains("gui label: Export process is completed...\\n\\nExport process is started...", overlay);
            Assert.Contains("gui button: Clear", overlay);
            play.Do("gui Clear");
            // After Clear the label is empty, so its line ends straight after the colon and space.
            Assert.Contains("gui label: \n", play.Show("GameManager"));
            play.Do("key Space");
            // A second Space closes the overlay, leaving no gui lines in the listing.
            Assert.DoesNotContain("gui", play.Show("GameManager"));
        }

        [Fact]
        public void MouseClicksDoubleClicksAndHoldsAreLoggedAsSuch()
        {
            // Only the PC choice is made, since no network is needed to watch the mouse handler's
            // log.
            Play play = new Play();
            play.Do("click PC");
            // A press and release followed by half a second with no second press is logged as a
            // single left click.
            Assert.Contains("OnLeftButtonClicked", play.Do("mouse 0 down", "mouse 0 up", "wait 0.5"));
            // Two quick right presses within that time count as one double click.
            Assert.Contains("OnRightButtonDoubleClicked", play.Do("mouse 1 down", "mouse 1 up", "mouse 1 down", "mouse 1 up", "wait 0.5"));
            // Half a second of holding is not yet a hold.
            string hold = play.Do("mouse 0 down", "wait 0.5");
            Assert.DoesNotContain("Hold", hold);
            // By 1.2 seconds of holding, the hold is logged, and the release is not also counted
            // as a click.
            hold = play.Do("wait 0.7", "mouse 0 up", "wait 0.5");
            Assert.Contains("OnLeftButtonHold", hold);
            Assert.DoesNotContain("Clicked", hold);
            // A later right click is classed as a single click again.
            Assert.Contains("OnRightButtonClicked", play.Do("mouse 1 down", "mouse 1 up", "wait 0.5"));
        }

        [Fact]
        public void MenuPanelsAndSubpanelsOpenAndClose()
        {
            Play play = new Play();
            // The Menu button toggles the menu canvas, and a second click closes it.
            play.Do("click PC", "click Menu");
            Assert.Contains("active=True", play.Show("Canvas/Menu"));
            play.Do("click Menu");
            Assert.Contains("active=False", play.Show("Canvas/Menu"));
            // Cancel closes the load panel, and on reopening the typed path is gone.
            play.Do("click Menu", "click Load", "type FilePath somewhere.csv", "click Cancel");
            Assert.Contains("active=False", play.Show("LoadPanel"));
            play.Do("click Menu", "click Load");
            Assert.Contains("text=\"\"", play.Show("FilePath"));

            // Opening the Nodes section shows its body and hides the File body. Its header turns
            // blue with white text, while the File header text is black.
            play.Do("click Nodes");
            Assert.Contains("active=True", play.Show("NodesBody"));
            Assert.Contains("active=False", play.Show("FileBody"));
            Assert.Contains("Image color=RGBA(0.130, 0.590, 0.950, 1.000)", play.Show("NodesHeader"));
            Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 1.000)", play.Show("NodesHeader/Text"));
            Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 1.000)", play.Show("FileHeader/Text"));

            // Setting the node size slider to 12 updates only its own value label; the font size
            // label keeps 20.
            play.Do("slide NodeSize 12");
            Assert.Contains("text=\"12\"", play.Show("NodeSize/Value"));
            Assert.Contains("text=\"20\"", play.Show("FontSize/Value"));

            // Clicking the colour swatch opens the picker set to (0.2, 0.6, 1).
            play.Do("click NodeColor/ColorImage");
            Assert.Contains("CurrentColor=RGBA(0.200, 0.600, 1.000, 1.000)", play.Show("NodeColor/ColorPicker"));
            // Choosing green in the picker repaints the swatch at once.
            play.Do("color NodeColor 0 1 0");
            Assert.Contains("Image color=RGBA(0.000, 1.000, 0.000, 1.000)", play.Show("NodeColor/ColorImage"));
            play.Do("click NodeColor/ColorPicker/CloseButton");
            Assert.Contains("active=False", play.Show("NodeColor/ColorPicker"));
        }

        [Fact]
        public void ShowHideAndCloseButtonsAndTheSpinner()
        {
            Play launch = new Play();
            string pc = launch.Show("PCButton");
            // The launch screen is checked before any choice is made: button colours, background
            // shade and the spinner.
            Assert.Contains("normalColor=RGBA(0.130, 0.590, 0.950, 1.000) pressedColor=RGBA(1.000, 0.760, 0.030, 1.000)", pc);
            Assert.Contains("Image color=RGBA(0.120, 0.120, 0.120, 1.000)", launch.Show("Background"));
            float before = Play.Vector(launch.Show("LoadingIcon"), "rotation").z;
            launch.Do("wait 0.5");
            // The spinner's z angle must fall by 60 degrees in half a second, a turn of 120
            // degrees per second. Adding 360 and taking the remainder keeps the difference right
            // across a wrap: a reading of 10 and then 310 gives (10 - 310 + 360) % 360 = 60.
            Assert.Equal(60f, (before - Play.Vector(launch.Show("LoadingIcon"), "rotation").z + 360f) % 360f, 2);

            Play play = Loaded();
            Assert.Contains("active=False", play.Show("HelpPanel"));
            // The Help toggle shows and hides its panel, and the panel's own close button also
            // hides it.
            play.Do("toggle Help on");
            Assert.Contains("active=True", play.Show("HelpPanel"));
            play.Do("toggle Help off");
            Assert.Contains("active=False", play.Show("HelpPanel"));
            play.Do("toggle Help on", "click HelpPanel/CloseButton");
            Assert.Contains("active=False", play.Show("HelpPanel"));

            // Shrinking a clicked node's info panel hides its text and switches the button sprite
            // to expand. A second click brings the text back.
            play.Do("click EGFR", "wait 0.5", "click ShrinkButton");
            Assert.Contains("active=False", play.Show("InfoText"));
            Assert.Contains("sprite=expand", play.Show("ShrinkButton"));
            play.Do("click ShrinkButton");
            Assert.Contains("active=True", play.Show("InfoText"));
            play.Do("click InfoPanel/CancelButton");
            Assert.Contains("active=False", play.Show("InfoPanel"));
        }

        [Fact]
        public void VrSceneHighlightsAimedNodesAndShowsTheChosenProtein()
        {
            Play play = new Play();
            // This picks the desert environment and VR mode, then loads Network through the menu
            // with the same steps Loaded uses for PC.
            play.Do("choose EnvironmentDropdown Desert-like", "click VR", "click Menu", "click Load", "type FilePath " + Play.TempFile(Network), "click Create");
            string egfr = play.Show("EGFR");
            // In VR the nodes are scaled to 0.5.
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), Play.Vector(egfr, "scale"));
            // Aiming at EGFR must put the Aurora highlight on it at three times the node's scale,
            // 1.5 against 0.5. Aiming at nothing hides it.
            play.Do("aim EGFR");
            string aurora = play.Show("Aurora");
            Assert.Contains("active=True", aurora);
            Assert.Equal(Play.Vector(egfr, "position"), Play.Vector(aurora, "position"));
            Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Play.Vector(aurora, "scale"));
            play.Do("aim none");
            Assert.Contains("active=False", play.Show("Aurora"));

            // The show/hide button is clicked by its label, which flips from Hide Panel to Show
            // Panel.
            play.Do("click Hide Panel");
            Assert.Contains("active=False", play.Show("NetworkViewPanel"));
            Assert.Contains("text=\"Show Panel\"", play.Show("ShowHideButton/Text"));
            play.Do("click Show Panel");
            Assert.Contains("active=True", play.Show("NetworkViewPanel"));
            // The protein dropdown lists names in the order they first appear in the file.
            Assert.Contains("options=[EGFR, GRB2, SRC, CBL, SOS1, NOVEL1]", play.Show("ProteinViewDropdown"));
            play.Do("choose ProteinViewDropdown SRC", "click Show Protein View");
            Assert.Contains("Proto-oncogene tyrosine-protein kinase Src", play.Show("ProteinInfo"));

            play.Do("click Return", "key LeftArrow 0.5");
            // After Return and half a second of left arrow, the canvas is expected at the camera's
            // position plus (0, -20, 50).
            Assert.Equal(Play.Vector(play.Show("Main Camera"), "position") + new Vector3(0f, -20f, 50f), Play.Vector(play.Show("Canvas"), "position"));
        }

        [Fact]
        public void CommunitySpheresAndTheObjectUnderAScreenPoint()
        {
            // Two triangles, A-B-C and D-E-F, are joined by the single edge C-D and laid out on
            // one circle. Louvain is expected to split them into two communities.
            Play play = Play.Loaded(Play.TempFile("A,B\nB,C\nA,C\nD,E\nE,F\nD,F\nC,D"), "click Layout", "toggle Single Circle on");
            GraphController graphController = GameManager.Instance.GetGraphController();
            // Communities are found and shown directly through the graph classes, not through the
            // UI.
            var communities = new LouvainCommunityAlgorithm(graphController.Graph).FindCommunities();
            graphController.ShowCommunities(communities);
            var spheres = Engine.SceneObjects.Where(o => o.name == "Sphere").ToList();
            Assert.Equal(2, spheres.Count);
            foreach (var members in communities.Values)
            {
                // Each community's sphere must sit at the mean of its members' positions, within
                // 0.01.
                Vector3 centre = members.Aggregate(Vector3.zero, (sum, v) => sum + Play.Vector(play.Show(v.name), "position")) / members.Count;
                GameObject sphere = Assert.Single(spheres, s => Vector3.Distance(s.transform.position, centre) < 0.01f);
                // Every member must lie inside the sphere, taking the x scale as its diameter,
                // with 0.01 to spare.
                Assert.All(members, v => Assert.True(Vector3.Distance(Play.Vector(play.Show(v.name), "position"), centre) <= sphere.transform.localScale.x / 2 + 0.01f));
                // 3000 is Unity's Transparent render queue.
                Assert.Equal(3000, sphere.GetComponent<Renderer>().material.renderQueue);
            }

            Play pair = Play.Loaded(Play.TempFile("A,B"));
            CameraController cameraController = GameManager.Instance.mainCamera.GetComponent<CameraController>();
            Vector3 a = Play.Vector(pair.Show("A"), "position");
            // The test expects node A at the screen centre shifted by A's world x and y, and
            // nothing at the bottom-left corner.
            Vector3 screen = new Vector3(Screen.width / 2f + a.x, Screen.height / 2f + a.y, 0f);
            Assert.Equal("A", cameraController.FindAt(screen).name);
            Assert.Null(cameraController.FindAt(new Vector3(0f, 0f, 0f)));
        }
    }
}
