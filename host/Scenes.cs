/*
 * Builds every scene's objects in code and registers each builder with Engine under a scene index
 * and name. RegisterStandard, RegisterWeb and RegisterImport each register a different set, and
 * Session loads index 0 of whichever set it chose. The builders create objects through the small
 * helpers at the end of the class (Obj, UI, Btn, Tog, Panel and others). They fill the scripts'
 * public fields with the controls and values those scripts need, and they attach button and toggle
 * listeners. Panels are built inactive, so Session's lookups can reach the controls inside a panel
 * only after something activates it.
 */
using System;
using System.Collections.Generic;
using GracesGames.SimpleFileBrowser.Scripts;
using GraphPackage;
using Talteto;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the scene files would hold: objects, components, inspector values, prefabs, placeholder
    /// art and the listeners wired to buttons and toggles. No behaviour of the program lives here.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Three scenes for the desktop build: Launch at index 0, then the shared network scene at
        /// 1 without the VR parts and at 2 with them. The lambdas defer building until the engine
        /// asks for that scene.
        /// </summary>
        public static void RegisterStandard()
        {
            Engine.RegisterScene(0, "Launch", BuildLaunch);
            Engine.RegisterScene(1, "StandaloneVersion", () => BuildNetworkScene(false));
            Engine.RegisterScene(2, "VRVersion", () => BuildNetworkScene(true));
        }

        /// <summary>
        /// The web set has two scenes: a login scene at index 0 and the network scene without VR
        /// parts at index 1.
        /// </summary>
        public static void RegisterWeb()
        {
            Engine.RegisterScene(0, "WebLogin", BuildWebLogin);
            Engine.RegisterScene(1, "WebGLVersion", () => BuildNetworkScene(false));
        }

        /// <summary>
        /// Registers a single scene for the given file. The lambda captures fileName, so every load
        /// of this scene hands the same name to its ImportManager.
        /// </summary>
        public static void RegisterImport(string fileName)
        {
            Engine.RegisterScene(0, "ImportedNetwork", () =>
            {
                // The camera sits at z = -150, the same place as the network scene's main camera.
                Camera("Main Camera", null, new Vector3(0f, 0f, -150f));
                Obj("ImportManager", null, typeof(ImportManager)).GetComponent<ImportManager>().fileName = fileName;
            });
        }

        // Launch: the build's first scene, choosing the desktop or the VR version.
        static void BuildLaunch()
        {
            // Launch has one camera at z = -10 and one canvas that carries both LaunchController
            // and UIColorHandler. Both scripts reach the controls through the fields set below.
            Camera("Main Camera", null, new Vector3(0f, 0f, -10f));
            GameObject canvas = UI("Canvas", null, typeof(LaunchController), typeof(UIColorHandler));
            Image background = UI("Background", canvas.transform, typeof(Image)).GetComponent<Image>();
            Text(canvas.transform, "Protein Interaction Network Viewer", "Title");
            // The three environment options are added in this order, so their indices are 0, 1 and
            // 2. The LaunchController reads the chosen one through its environmentDropdown field.
            TMP_Dropdown environment = Dropdown(canvas.transform, "EnvironmentDropdown", "Desert-like", "Pink Wireframe", "Blue Wireframe");
            LaunchController launch = canvas.GetComponent<LaunchController>();
            launch.environmentDropdown = environment;
            // Each launch button's click calls its LaunchController method directly, with no other
            // listener.
            Button pc = Btn(canvas.transform, "PCButton", "PC", launch.OnPCButtonClicked);
            Button vr = Btn(canvas.transform, "VRButton", "VR", launch.OnVRButtonClicked);
            // A spinning loading image: RotateZ gets a rotationAngle of 2 and the clockwise
            // direction.
            RotateZ spinner = UI("LoadingIcon", canvas.transform, typeof(Image), typeof(RotateZ)).GetComponent<RotateZ>();
            spinner.rotationAngle = 2f;
            spinner.direction = Enums.ZAxisRotation.CLOCKWISE;

            // Colours are declared once by name in availableColors, and elementColors refers to
            // them by name. Both buttons appear in two entries: the normal state takes Primary and
            // the pressed state takes Secondary. The background image takes Background.
            UIColorHandler colors = canvas.GetComponent<UIColorHandler>();
            colors.availableColors = new List<UIColor>
            {
                new UIColor { colorName = SystemColors.Primary, color = new Color(0.13f, 0.59f, 0.95f) },
                new UIColor { colorName = SystemColors.Secondary, color = new Color(1f, 0.76f, 0.03f) },
                new UIColor { colorName = SystemColors.Background, color = new Color(0.12f, 0.12f, 0.12f) },
            };
            colors.elementColors = new List<ElementColor>
            {
                new ElementColor { elementType = Enums.ElementType.NormalButton, colorName = SystemColors.Primary, elements = new List<GameObject> { pc.gameObject, vr.gameObject } },
                new ElementColor { elementType = Enums.ElementType.PressedButton, colorName = SystemColors.Secondary, elements = new List<GameObject> { pc.gameObject, vr.gameObject } },
                new ElementColor { elementType = Enums.ElementType.Image, colorName = SystemColors.Background, elements = new List<GameObject> { background.gameObject } },
            };
        }

        static void BuildWebLogin()
        {
            Camera("Main Camera", null, new Vector3(0f, 0f, -10f));
            // The login controller shares the canvas. Its fields receive the two input fields, and
            // the Login button's click calls its handler.
            GameObject canvas = UI("Canvas", null, typeof(WebLoginController));
            WebLoginController login = canvas.GetComponent<WebLoginController>();
            login.username = InputField(canvas.transform, "Username");
            login.password = InputField(canvas.transform, "Password");
            Btn(canvas.transform, "LoginButton", "Login", login.OnLoginButtonClicked);
            // The warning text is made red and then inactive, so it is hidden until something
            // turns it on. Session's Find skips it while it stays inactive.
            login.warningText = Text(canvas.transform, "Wrong user name or password.", "Warning");
            login.warningText.color = Color.red;
            login.warningText.gameObject.SetActive(false);
        }

        /// <summary>StandaloneVersion, WebGLVersion and VRVersion share one network scene.</summary>
        static void BuildNetworkScene(bool vr)
        {
            // Settings for the network view: a 100 by 100 by 100 display area in translucent
            // white, and edges 0.5 thick in white at 0.6 alpha that become 2 thick and yellow when
            // selected.
            Settings settings = Obj("Settings", null, typeof(Settings)).GetComponent<Settings>();
            settings.width = 100f;
            settings.height = 100f;
            settings.depth = 100f;
            settings.displayAreaColor = new Color(1f, 1f, 1f, 0.2f);
            settings.selectedEdgeThickness = 2f;
            settings.defaultEdgeThickness = 0.5f;
            settings.defaultEdgeColor = new Color(1f, 1f, 1f, 0.6f);
            settings.selectedEdgeColor = new Color(1f, 0.92f, 0.016f, 1f);
            // Each material is built from a shader found by name. The vertex-unselect and cluster
            // materials are white at alpha 0.3 and 0.1.
            settings.lineMaterial = new Material(Shader.Find("Sprites/Default"));
            settings.vertexUnselectMaterial = new Material(Shader.Find("Standard")) { name = "VertexUnselect", color = new Color(1f, 1f, 1f, 0.3f) };
            settings.clusterMaterial = new Material(Shader.Find("Standard")) { name = "Cluster", color = new Color(1f, 1f, 1f, 0.1f) };
            // Ten colours written as hex strings, kept in this order for the graph scripts.
            settings.predefinedColors = new List<string> { "#2C7BB6", "#00A6CA", "#00CCBC", "#90EB9D", "#D8F28C", "#FFFF8C", "#F9D057", "#F29E2E", "#E76818", "#D7191C" };

            // The network view root holds the main camera at z = -150. The protein view root holds
            // its own camera at z = -20, a sphere scaled by 5 as the model, and a canvas for the
            // protein text.
            GameObject networkView = Obj("NetworkView", null);
            Camera mainCamera = Camera("Main Camera", networkView.transform, new Vector3(0f, 0f, -150f));
            mainCamera.gameObject.AddComponent<CameraController>();

            GameObject proteinView = Obj("ProteinView", null);
            Camera proteinCamera = Camera("ProteinCamera", proteinView.transform, new Vector3(0f, 0f, -20f));
            proteinCamera.gameObject.AddComponent<CameraController>();
            GameObject model = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            model.name = "3DModel";
            model.transform.SetParent(proteinView.transform, false);
            model.transform.localScale = new Vector3(5f, 5f, 5f);
            GameObject proteinCanvas = UI("ProteinCanvas", proteinView.transform);
            TextMeshProUGUI proteinInfo = Text(proteinCanvas.transform, "", "ProteinInfo");

            // The first-person viewer carries its own Camera, also tagged MainCamera. It starts
            // inactive.
            GameObject firstPersonViewer = Obj("FirstPersonViewer", null, typeof(FirstPersonController));
            Camera firstPersonCamera = firstPersonViewer.AddComponent<Camera>();
            firstPersonCamera.tag = "MainCamera";
            firstPersonViewer.SetActive(false);

            // One object carries five scripts. Its GameManager receives both view roots, the
            // first-person viewer and the cameras, and its ExportManager gets the file name
            // "network".
            GameManager gameManager = Obj("GameManager", null, typeof(GameManager), typeof(PDBFile), typeof(ExportManager), typeof(DebugHandler), typeof(CustomMouseContoller)).GetComponent<GameManager>();
            gameManager.proteinView = proteinView;
            gameManager.networkView = networkView;
            gameManager.firstPersonViewer = firstPersonViewer;
            gameManager.mainCamera = mainCamera;
            gameManager.firstPersonCamera = proteinCamera;
            gameManager.GetComponent<ExportManager>().fileName = "network";

            // The graph object carries three scripts. GraphTo3D gets the node object built by
            // NodePrefab, and GraphController gets red as its gradient colour.
            GameObject graph = Obj("GraphController", null, typeof(GraphController), typeof(GraphTo3D), typeof(ShortestPathController));
            graph.GetComponent<GraphController>().GradientColor = Color.red;
            graph.GetComponent<GraphTo3D>().nodePrefab = NodePrefab();

            Obj("ReloadManager", null, typeof(ReloadManager));
            Obj("FileBrowser", null, typeof(FileDialogManager));

            // UIController, MenuController and PinHandler share one canvas. The protein text built
            // earlier under the protein canvas goes to UIController, and the Return button on that
            // protein canvas calls UIController.ReturnNetworkButton.
            GameObject canvas = UI("Canvas", null, typeof(UIController), typeof(MenuController), typeof(PinHandler));
            UIController ui = canvas.GetComponent<UIController>();
            MenuController menu = canvas.GetComponent<MenuController>();
            PinHandler pin = canvas.GetComponent<PinHandler>();
            ui.proteinInfo = proteinInfo;
            Btn(proteinCanvas.transform, "ReturnButton", "Return", ui.ReturnNetworkButton);

            // The menu button gets no listener here; it only reaches MenuController through this
            // field.
            menu.navigationButton = Btn(canvas.transform, "MenuButton", "Menu");
            GameObject menuPanel = UI("Menu", canvas.transform, typeof(Image));
            menu.menuPanel = menuPanel;

            // Every panel is built inactive by Panel<T> with its own cancel button. The
            // shortest-path dropdowns are created without options.
            LoadPanelController loadPanel = BuildLoadPanel(canvas.transform);
            LoadNewPanelController loadNewPanel = Panel<LoadNewPanelController>(canvas.transform, "LoadNewPanel", "No");
            Text(loadNewPanel.transform, "Load a new network? The current one is closed.", "Question");
            loadNewPanel.yesButton = Btn(loadNewPanel.transform, "YesButton", "Yes");
            FindShortestPathPanel pathPanel = Panel<FindShortestPathPanel>(canvas.transform, "ShortestPathPanel", "Cancel");
            pathPanel.startNodeDropdown = Dropdown(pathPanel.transform, "StartNode");
            pathPanel.endNodeDropdown = Dropdown(pathPanel.transform, "EndNode");
            pathPanel.findButton = Btn(pathPanel.transform, "FindButton", "Find");
            FindSubnetworkPanelController subnetworkPanel = BuildSubnetworkPanel(canvas.transform);
            VisualSettingsPanelController visualPanel = Panel<VisualSettingsPanelController>(canvas.transform, "VisualSettingsPanel", "Close");
            VSPinnedPanelController pinnedPanel = UI("PinnedPanel", canvas.transform, typeof(Image), typeof(VSPinnedPanelController)).GetComponent<VSPinnedPanelController>();
            // Both the visual settings panel and the pinned panel get the same four toggles with
            // the same starting states. The pinned copy is then hidden, and PinHandler receives
            // both panels, two named sprites and one pin button per panel, in that order.
            VisualToggles(visualPanel.transform, out visualPanel.nodeNameToggle, out visualPanel.displayFrameToggle, out visualPanel.defaultViewerToggle, out visualPanel.firstPersonViewerToggle);
            VisualToggles(pinnedPanel.transform, out pinnedPanel.nodeNameToggle, out pinnedPanel.displayFrameToggle, out pinnedPanel.defaultViewerToggle, out pinnedPanel.firstPersonViewerToggle);
            pinnedPanel.gameObject.SetActive(false);
            pin.panelToPin = pinnedPanel.gameObject;
            pin.pinnedPanel = pinnedPanel;
            pin.mainPanel = visualPanel;
            pin.pinnedIcon = new Sprite { name = "pinned" };
            pin.unpinnedImage = new Sprite { name = "unpinned" };
            pin.pinButtons = new List<Button> { Btn(visualPanel.transform, "PinButton", "Pin"), Btn(pinnedPanel.transform, "PinButton", "Unpin") };

            // Load and Load New stay outside disableBeforeLoad. The list holds the other three
            // panel entries and the Reset button, whose click calls
            // MenuController.OnResetButtonClicked.
            menu.loadButton = MenuEntry(menuPanel.transform, "LoadPanelBtn", "Load", loadPanel);
            menu.loadNewButton = MenuEntry(menuPanel.transform, "LoadNewPanelBtn", "Load New", loadNewPanel);
            menu.disableBeforeLoad = new List<GameObject>
            {
                MenuEntry(menuPanel.transform, "ShortestPathBtn", "Find Shortest Path", pathPanel).gameObject,
                MenuEntry(menuPanel.transform, "SubnetworkBtn", "Find Subnetwork", subnetworkPanel).gameObject,
                MenuEntry(menuPanel.transform, "VisualSettingsBtn", "Visual Settings", visualPanel).gameObject,
                Btn(menuPanel.transform, "ResetBtn", "Reset", menu.OnResetButtonClicked).gameObject,
            };

            // The shrink button is built without a caption, so it has no text child and its Image
            // serves as the icon the handler swaps. Its listener is added after the handler
            // exists, because Btn runs before AddComponent.
            InfoPanelController infoPanel = Panel<InfoPanelController>(canvas.transform, "InfoPanel", "Close");
            infoPanel.infoText = Text(infoPanel.transform, "", "InfoText");
            ShrinkExpandHandler shrink = Btn(infoPanel.transform, "ShrinkButton", null).gameObject.AddComponent<ShrinkExpandHandler>();
            shrink.iconToSet = shrink.GetComponent<Image>();
            shrink.shrinkIcon = new Sprite { name = "shrink" };
            shrink.expandIcon = new Sprite { name = "expand" };
            shrink.gmo = infoPanel.infoText.gameObject;
            shrink.GetComponent<Button>().onClick.AddListener(shrink.OnButtonClicked);
            ui.infoPanel = infoPanel;

            // The legend starts inactive. Its palette gets the item object built by
            // PaletteItemPrefab.
            GameObject legend = UI("Legend", canvas.transform, typeof(Image));
            ColorPaletteController palette = UI("Palette", legend.transform, typeof(ColorPaletteController)).GetComponent<ColorPaletteController>();
            palette.paletteItem = PaletteItemPrefab();
            legend.SetActive(false);
            ui.palette = palette;

            // The help panel is not deactivated here. Its Close button goes through a
            // CloseButtonHandler that targets the panel, and HelpToggle starts off; the toggle's
            // listener ignores the new value and calls OnSelectionChanged.
            GameObject helpPanel = UI("HelpPanel", canvas.transform, typeof(Image));
            Text(helpPanel.transform, "Click a node to select it, double-click it for its protein. Arrows pan, the wheel zooms, a drag orbits. E exports the view, Space shows the log.");
            Button helpClose = Btn(helpPanel.transform, "CloseButton", "Close");
            CloseButtonHandler closer = helpClose.gameObject.AddComponent<CloseButtonHandler>();
            closer.objectToDisable = helpPanel;
            helpClose.onClick.AddListener(closer.OnClickCloseButton);
            Toggle help = Tog(canvas.transform, "HelpToggle", "Help", false);
            ToggleButton helpToggle = help.gameObject.AddComponent<ToggleButton>();
            helpToggle.panelToShow = helpPanel;
            help.onValueChanged.AddListener(on => helpToggle.OnSelectionChanged());

            // Only the VRVersion registration passes true, so only that scene gets the VR parts.
            if (vr)
            {
                BuildVRParts(mainCamera, canvas);
            }
        }

        static void BuildVRParts(Camera mainCamera, GameObject canvas)
        {
            // themeNames and skies are parallel arrays: row i gives theme i's three gradient
            // colours, at keys 0, 0.5 and 1.
            string[] themeNames = { "desert", "pink_wireframe", "blue_wireframe" };
            Color[][] skies =
            {
                new[] { new Color(0.93f, 0.79f, 0.55f), new Color(0.96f, 0.62f, 0.33f), new Color(0.45f, 0.7f, 0.95f) },
                new[] { new Color(0.2f, 0.02f, 0.15f), new Color(0.85f, 0.25f, 0.65f), new Color(1f, 0.75f, 0.9f) },
                new[] { new Color(0.01f, 0.03f, 0.2f), new Color(0.1f, 0.35f, 0.85f), new Color(0.6f, 0.85f, 1f) },
            };
            VR_SkyboxHandler skybox = Obj("SkyboxHandler", null, typeof(VR_SkyboxHandler)).GetComponent<VR_SkyboxHandler>();
            skybox.currentThemeName = "desert";
            // Each pass adds a separate GradientSkyCamera to the main camera, so it ends with
            // three, all disabled. For example, i = 1 builds the second row's gradient, an
            // inactive "pink_wireframe_environment" object, and a theme with skyboxIndex 1.
            for (int i = 0; i < themeNames.Length; i++)
            {
                GradientSkyCamera sky = mainCamera.gameObject.AddComponent<GradientSkyCamera>();
                sky.gradient = new Gradient();
                sky.gradient.SetKeys(
                    new[] { new GradientColorKey(skies[i][0], 0f), new GradientColorKey(skies[i][1], 0.5f), new GradientColorKey(skies[i][2], 1f) },
                    new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
                sky.enabled = false;
                GameObject environment = Obj(themeNames[i] + "_environment", null);
                environment.SetActive(false);
                skybox.themes.Add(new SkyboxTheme { name = themeNames[i], baseObject = environment, skyboxIndex = i });
            }

            // The controller object at z = -150 carries the ReticlePoser that Session's aim action
            // finds and rotates. VR_Aurora gets that poser, a renderer object with its own
            // material, and cyan at alpha 0.4.
            GameObject controller = Obj("Controller", null, typeof(ReticlePoser));
            controller.transform.position = new Vector3(0f, 0f, -150f);
            VR_Aurora aurora = Obj("AuroraHandler", null, typeof(VR_Aurora)).GetComponent<VR_Aurora>();
            aurora.reticlePoser = controller.GetComponent<ReticlePoser>();
            aurora.aurora = Obj("Aurora", null, typeof(MeshRenderer));
            aurora.aurora.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "Aurora" };
            aurora.color = new Color(0f, 1f, 1f, 0.4f);

            // The canvas is moved into the world at (0, -20, -100) and follows the main camera
            // through VR_Follow.
            canvas.transform.position = new Vector3(0f, -20f, -100f);
            canvas.AddComponent<VR_Follow>().target = mainCamera.gameObject;
            // VR_UIController gets a panel with an option-less dropdown and a button. It also gets
            // the caption text of the show/hide button, so that text is reachable from the script.
            VR_UIController vrUI = canvas.AddComponent<VR_UIController>();
            GameObject viewPanel = UI("NetworkViewPanel", canvas.transform, typeof(Image));
            vrUI.networkViewPanel = viewPanel;
            vrUI.proteinViewDropdown = Dropdown(viewPanel.transform, "ProteinViewDropdown");
            Btn(viewPanel.transform, "ProteinViewButton", "Show Protein View", vrUI.ProteinViewButton);
            vrUI.showHideButtonText = Btn(canvas.transform, "ShowHideButton", "Hide Panel", vrUI.ShowHidePanelButton).GetComponentInChildren<TextMeshProUGUI>();
        }

        static LoadPanelController BuildLoadPanel(Transform canvas)
        {
            // The load panel has three sections under one SubpanelController: File, Nodes and
            // Layout, with show orders 1 to 3. Each helper call returns the section body, so
            // controls land in the body rather than next to the header.
            LoadPanelController panel = Panel<LoadPanelController>(canvas, "LoadPanel", "Cancel");
            GameObject sections = UI("Sections", panel.transform, typeof(SubpanelController));
            Transform file = Section(sections.transform, "File", 1);
            panel.selectedFilePath = InputField(file, "FilePath");
            panel.openFileBrowserButton = Btn(file, "BrowseButton", "Browse");

            Transform nodes = Section(sections.transform, "Nodes", 2);
            // Node size runs from 1 to 20, starts at 5 and allows fractions. Font size runs from 5
            // to 50, starts at 20 and takes whole numbers.
            panel.nodeSize = SliderWithValue(nodes, "NodeSize", 1f, 20f, 5f, false);
            panel.fontSize = SliderWithValue(nodes, "FontSize", 5f, 50f, 20f, true);
            panel.colorPicker = Picker(nodes, "NodeColor", new Color(0.2f, 0.6f, 1f));
            panel.isNodeColorEffect = Tog(nodes, "DegreeColor", "Node Color by Degree", false);
            panel.isNodeSizeEffect = Tog(nodes, "DegreeSize", "Node Size by Degree", false);

            Transform layout = Section(sections.transform, "Layout", 3);
            panel.layouts = UI("Layouts", layout, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
            // The three layout toggles share panel.layouts as their group, and only Force Directed
            // starts on.
            Tog(panel.layouts.transform, "ForceDirectedLayoutBtn", "Force Directed", true, panel.layouts);
            Tog(panel.layouts.transform, "SingleCircleLayoutBtn", "Single Circle", false, panel.layouts);
            Tog(panel.layouts.transform, "SingleCircleLouvainLayoutBtn", "Circle per Community", false, panel.layouts);

            // The Create button is placed on the panel itself, outside the three sections.
            panel.createButton = Btn(panel.transform, "CreateButton", "Create");
            return panel;
        }

        static FindSubnetworkPanelController BuildSubnetworkPanel(Transform canvas)
        {
            FindSubnetworkPanelController panel = Panel<FindSubnetworkPanelController>(canvas, "SubnetworkPanel", "Cancel");
            // The list gets Viewport and Content children under it, and a toggle template for its
            // rows.
            GameObject list = UI("NodeList", panel.transform, typeof(MultiselectionList));
            UI("Content", UI("Viewport", list.transform).transform);
            panel.multiselectionList = list.GetComponent<MultiselectionList>();
            panel.multiselectionList.template = ToggleTemplatePrefab();
            // Three algorithm names in this order. Iterations run from 1 to 10 in whole numbers
            // and start at 2, and the blend picker starts red.
            panel.subnetworkAlgDropdown = Dropdown(panel.transform, "Algorithm", "All-Pairs SP", "Steiner Tree", "Random Walk");
            panel.iterationSlider = SliderWithValue(panel.transform, "Iterations", 1f, 10f, 2f, true);
            panel.colorPicker = Picker(panel.transform, "BlendColor", Color.red);
            panel.findButton = Btn(panel.transform, "FindButton", "Find");
            panel.selectFromFileButton = Btn(panel.transform, "SelectFromFileButton", "Select From File");
            panel.markSelectionsButton = Btn(panel.transform, "MarkSelectionsButton", "Mark Selections");
            return panel;
        }

        static void VisualToggles(Transform panel, out Toggle nodeNames, out Toggle displayFrame, out Toggle defaultViewer, out Toggle firstPerson)
        {
            // Node names and the display frame start on. The two viewer toggles form their own
            // group, with the default viewer on and the first-person viewer off.
            nodeNames = Tog(panel, "NodeNamesToggle", "Node Names", true);
            displayFrame = Tog(panel, "DisplayFrameToggle", "Display Frame", true);
            ToggleGroup viewers = UI("Viewers", panel, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
            defaultViewer = Tog(viewers.transform, "DefaultViewerToggle", "Default Viewer", true, viewers);
            firstPerson = Tog(viewers.transform, "FirstPersonViewerToggle", "First Person Viewer", false, viewers);
        }

        /// <summary>A sphere with a collider, a VertexObject, tag node, and its TextMeshPro label first.</summary>
        static GameObject NodePrefab()
        {
            // The sphere gets its own material with a black emission colour. The label child sits
            // one unit above the centre and carries LookAtCam.
            GameObject node = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            node.name = "Node";
            node.tag = "node";
            Material material = new Material(Shader.Find("Standard")) { name = "Node" };
            material.SetColor("_EmissionColor", Color.black);
            node.GetComponent<MeshRenderer>().material = material;
            node.AddComponent<VertexObject>();
            GameObject label = Obj("Label", node.transform, typeof(TextMeshPro), typeof(LookAtCam));
            label.transform.localPosition = new Vector3(0f, 1f, 0f);
            return Engine.Asset(node);
        }

        static GameObject PaletteItemPrefab()
        {
            // A root UI object with an Image and an empty text child named "Value".
            GameObject item = UI("PaletteItem", null, typeof(Image));
            Text(item.transform, "", "Value");
            return Engine.Asset(item);
        }

        static Toggle ToggleTemplatePrefab()
        {
            // A null parent makes the template a root object.
            Toggle toggle = Tog(null, "OptionToggle", "", false);
            Engine.Asset(toggle.gameObject);
            return toggle;
        }

        // Building blocks

        static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            // The GameObject constructor adds the listed components. Parenting with
            // worldPositionStays false keeps the new object's default local values relative to the
            // parent, and a null parent leaves it at the root.
            GameObject go = new GameObject(name, components);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        static GameObject UI(string name, Transform parent, params Type[] components)
        {
            // Puts RectTransform first in the list. For example, UI("Menu", p, typeof(Image))
            // passes [RectTransform, Image], and a call with no extra types passes only
            // RectTransform.
            Type[] all = new Type[components.Length + 1];
            all[0] = typeof(RectTransform);
            components.CopyTo(all, 1);
            return Obj(name, parent, all);
        }

        static Camera Camera(string name, Transform parent, Vector3 position)
        {
            // Every camera built here gets the MainCamera tag. Its position is set after
            // parenting, so the given vector is a world position, as with ProteinCamera at z = -20
            // under ProteinView.
            GameObject go = Obj(name, parent, typeof(Camera));
            go.tag = "MainCamera";
            go.transform.position = position;
            return go.GetComponent<Camera>();
        }

        static TextMeshProUGUI Text(Transform parent, string text, string name = "Text")
        {
            TextMeshProUGUI label = UI(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// The Image is added before the Button. A null caption leaves the button without a text
        /// child, and a null onClick leaves it without a listener, as with MenuButton and
        /// YesButton.
        /// </summary>
        static Button Btn(Transform parent, string name, string caption, UnityAction onClick = null)
        {
            Button button = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            if (caption != null)
            {
                Text(button.transform, caption);
            }
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        static Button MenuEntry(Transform menu, string name, string caption, BasePanelController panel)
        {
            // No click listener is added here. The handler gets both the button and the panel it
            // opens.
            Button button = Btn(menu, name, caption);
            MenuPanelComponentHandler handler = button.gameObject.AddComponent<MenuPanelComponentHandler>();
            handler.button = button;
            handler.panelToOpen = panel;
            return button;
        }

        static T Panel<T>(Transform parent, string name, string cancelCaption) where T : BasePanelController
        {
            // The panel gets an Image plus the controller T, and the cancel button goes to
            // BasePanelController.cancelButton. The panel is deactivated last, after its children
            // exist, so its whole subtree starts inactive.
            GameObject go = UI(name, parent, typeof(Image), typeof(T));
            T panel = go.GetComponent<T>();
            panel.cancelButton = Btn(go.transform, "CancelButton", cancelCaption);
            go.SetActive(false);
            return panel;
        }

        static Toggle Tog(Transform parent, string name, string caption, bool isOn, ToggleGroup group = null)
        {
            // Each toggle gets a Background with a Checkmark inside it and a Label. The group is
            // assigned before isOn, so the starting state is set with the group already known.
            Toggle toggle = UI(name, parent, typeof(Toggle)).GetComponent<Toggle>();
            GameObject background = UI("Background", toggle.transform, typeof(Image));
            UI("Checkmark", background.transform, typeof(Image));
            Text(toggle.transform, caption, "Label");
            toggle.group = group;
            toggle.isOn = isOn;
            return toggle;
        }

        static Slider SliderWithValue(Transform parent, string name, float min, float max, float value, bool wholeNumbers)
        {
            // The range and whole-number mode are set before value, so the starting value is
            // applied against them. The Value child's handler points back at this slider.
            Slider slider = UI(name, parent, typeof(Slider)).GetComponent<Slider>();
            slider.minValue = min;
            slider.maxValue = max;
            slider.wholeNumbers = wholeNumbers;
            slider.value = value;
            UI("Value", slider.transform, typeof(TextMeshProUGUI), typeof(CurrentSliderValueHandler)).GetComponent<CurrentSliderValueHandler>().slider = slider;
            return slider;
        }

        static TMP_Dropdown Dropdown(Transform parent, string name, params string[] options)
        {
            // The caption label is a child named Label. Options keep the order given, so their
            // index is their position, which is what Session's Choose looks up by text.
            // RefreshShownValue runs after all options are added.
            TMP_Dropdown dropdown = UI(name, parent, typeof(Image), typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
            dropdown.captionText = Text(dropdown.transform, "", "Label");
            foreach (string option in options)
            {
                dropdown.options.Add(new TMP_Dropdown.OptionData { text = option });
            }
            dropdown.RefreshShownValue();
            return dropdown;
        }

        static TMP_InputField InputField(Transform parent, string name)
        {
            // An input field with an Image and no text children.
            return UI(name, parent, typeof(Image), typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        }

        static ColorPickerController Picker(Transform parent, string name, Color color)
        {
            // The controller's currentColor and its swatch image start with the same colour. The
            // swatch button opens the picker through OnClickColorImage, and the Close button's
            // lambda passes the picker object to OnClickedCloseButton.
            ColorPickerController controller = UI(name, parent, typeof(ColorPickerController)).GetComponent<ColorPickerController>();
            controller.currentColor = color;
            Button image = Btn(controller.transform, "ColorImage", null, controller.OnClickColorImage);
            controller.pickerMainColorImage = image.GetComponent<Image>();
            controller.pickerMainColorImage.color = color;
            GameObject picker = UI("ColorPicker", controller.transform, typeof(Image), typeof(ColorPicker));
            controller.pickerMain = picker.GetComponent<ColorPicker>();
            Btn(picker.transform, "CloseButton", "Close", () => controller.OnClickedCloseButton(picker));
            return controller;
        }

        /// <summary>A Subpanel: its header button and its body, under the SubpanelController.</summary>
        static Transform Section(Transform sections, string title, int showOrder)
        {
            // Each section holds a header button and a body object. The body's transform is
            // returned to hold the section's controls. The active and inactive colours are the
            // same for every section.
            Subpanel subpanel = UI(title + "Section", sections, typeof(Subpanel)).GetComponent<Subpanel>();
            subpanel.header = Btn(subpanel.transform, title + "Header", title);
            subpanel.panel = UI(title + "Body", subpanel.transform);
            subpanel.showOrder = showOrder;
            subpanel.activeColor = new Color(0.13f, 0.59f, 0.95f);
            subpanel.deactiveColor = new Color(0.8f, 0.8f, 0.8f);
            return subpanel.panel.transform;
        }
    }
}
