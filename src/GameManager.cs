/*
 * Holds the single manager that owns the program's mode and view state. Awake keeps the first
 * instance and destroys later copies, picks standalone or VR from the scene name, and creates the
 * visual settings; Start then resolves the graph and UI controllers. Load needs those controllers,
 * so it must run after Start. It reads the protein info table, loads the network file unless in
 * the WebGL scene, and has the graph controller build, lay out and show the graph. The viewer and
 * view switch methods toggle cameras according to currentView.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GraphPackage;
using GraphPackage.ShortestPathAlgorithms;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using System;

// This class has been made as singleton, so it cannot be initialized more than once. It is the main manager of the program.
public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    public GameObject proteinView, networkView;
    public Enums.View currentView;
    public bool isNetworkLoaded;

    public GameObject firstPersonViewer;
    public Camera mainCamera, firstPersonCamera;

    public Enums.ProgramVersion version;
    internal Dataframe infoDataframe;

    private LoadingSettings loadingSettings;
    private VisualSettings visualSettings;
    private GraphController graphController;
    private UIController uiController;

    void Awake()
    {
        // Unity objects test false once destroyed, so if the earlier manager went away with its
        // scene, the new one takes over instead of destroying itself.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;

        SetProgramVersion();

        InitializeVisualSettings();
    }

    /// <summary>
    /// Decides if the program is standalone or VR version by scene name.
    /// </summary>
    private void SetProgramVersion()
    {
        // Both the standalone and the WebGL scenes count as STANDALONE; any other scene name is
        // treated as VR.
        if (SceneManager.GetActiveScene().name.Contains("StandaloneVersion") || SceneManager.GetActiveScene().name.Contains("WebGLVersion"))
        {
            version = Enums.ProgramVersion.STANDALONE;
        }
        else
        {
            version = Enums.ProgramVersion.VR;
            // In VR the skybox is set at once from the stored theme, which needs a
            // VR_SkyboxHandler in the scene.
            FindObjectOfType<VR_SkyboxHandler>().SetSkybox(Settings.currentVRSkyboxTheme);
        }
    }

    /// <summary>
    /// Sets the System.Boolean properties in visual settings.
    /// </summary>
    private void InitializeVisualSettings()
    {
        visualSettings = new VisualSettings(Enums.Viewer.DEFAULT_VIEWER, true, true); // These values are adjusted over the UI.
    }

    /// <summary>
    /// Loads a protein-protein interaction network.
    /// </summary>
    internal void Load(LoadingSettings loadingSettings)
    {
        this.loadingSettings = loadingSettings;
        // If the program is web version, an empty file object is used.
        File file;
        // In the WebGL scene nothing is read; the unloaded File makes GenerateGraph build its
        // default network instead.
        if (!SceneManager.GetActiveScene().name.Contains("WebGLVersion"))
        {
            // If uniprot.txt is absent, infoDataframe keeps whatever value it had before.
            ReadInfoFile();
            file = new File(this.loadingSettings.filePath, true);
            file.Load();
            Debug.Log("File loaded");

            Debug.Log("Network generation started");
        }
        else
        {
            file = new File();
        }

        // The order matters: the logical graph must exist before its 3D objects, and the layout is
        // built from both before ApplyLayout runs it.
        graphController.GenerateGraph(file);
        graphController.Generate3DGraph();
        graphController.SetLayout(this.loadingSettings.layout);
        graphController.ApplyLayout();

        isNetworkLoaded = true;
        // The VR menu is filled with the vertex names of the graph that was just built.
        if (version == Enums.ProgramVersion.VR)
            FindObjectOfType<VR_UIController>().LoadPreteinViewOptions(graphController.GetGraph3D().GetVertexNames());
        FindObjectOfType<MenuController>().SetButtonsActive(true);
    }

    private void Start()
    {
        Application.targetFrameRate = 300; // Sets FPS to 300.

        isNetworkLoaded = false;

        proteinView.SetActive(false);
        networkView.SetActive(true);

        // Controllers are resolved here rather than in Awake; Load and the view methods rely on
        // them being set.
        graphController = GetGraphController();
        uiController = GetUIController();

        currentView = Enums.View.NETWORK_VIEW;
        visualSettings.currentViewer = Enums.Viewer.DEFAULT_VIEWER;
    }

    internal void SwitchToFirstPersonViewer()
    {
        visualSettings.currentViewer = Enums.Viewer.FIRST_PERSON_VIEWER;

        // Only the camera of the current view is turned off, and the first-person rig is moved
        // back to the world origin each time it is switched on.
        if (currentView == Enums.View.NETWORK_VIEW)
        {
            mainCamera.gameObject.SetActive(false);
        } else
        {
            firstPersonCamera.gameObject.SetActive(false);
        }

        firstPersonViewer.transform.position = Vector3.zero;

        firstPersonViewer.SetActive(true);
    }

    internal void SwitchToDefaultViewer()
    {
        visualSettings.currentViewer = Enums.Viewer.DEFAULT_VIEWER;
        // Mirrors SwitchToFirstPersonViewer: the camera of the current view comes back and the
        // first-person rig is hidden.
        if (currentView == Enums.View.NETWORK_VIEW)
        {
            mainCamera.gameObject.SetActive(true);
        } else
        {
            firstPersonCamera.gameObject.SetActive(true);
        }
        firstPersonViewer.SetActive(false);
    }

    internal void LoadProteinModel(VertexObject vertex)
    {
        string proteinId = vertex.GetDetailProteinInfo();
        // A node with no protein info leaves the network view as it is.
        if (string.IsNullOrEmpty(proteinId))
        {
            Debug.LogWarning("Protein bilgisi bulunamadığı için Proteein View moduna geçilemiyor.");
            return;
        }

        networkView.SetActive(false);
        uiController.LoadProteinInfo(proteinId);
        proteinView.SetActive(true);
        currentView = Enums.View.PROTEIN_VIEW;
    }

    internal void LoadProteinModel(string nodeName)
    {
        // The name is looked up in the current graph, and the work is passed on to the vertex
        // overload.
        VertexObject vertex = graphController.Graph.GetVertex(nodeName).vertexObject;
        LoadProteinModel(vertex);
    }

    internal void ReturnNetworkView()
    {
        proteinView.SetActive(false);
        networkView.SetActive(true);
        currentView = Enums.View.NETWORK_VIEW;
    }

    internal void DownloadPDBFile(string pdbID)
    {
        // Download is a coroutine, so it runs over later frames on this object while this method
        // returns at once; a PDBFile component must be on the same object.
        StartCoroutine(GetComponent<PDBFile>().Download(pdbID));
    }

    private void ReadInfoFile()
    {
        // This file keeps information about the proteins. dataPath is the Assets folder in the
        // editor and the player's data folder in a build.
        string filePath = Application.dataPath + "/DataFiles/uniprot.txt";

        if (!System.IO.File.Exists(filePath))
        {
            Debug.LogError("Protein Bilgileri - Dosya bulunamadı.");
            return;
        }

        // The info file is parsed as tab-separated columns into a dataframe.
        File file = new File(filePath, true, new char[] { '\t' });
        Debug.Log(file.GetFullPath());
        file.Load();
        infoDataframe = file.GetDataframe();
    }

    // Getters & Setters

    public VisualSettings GetVisualSettings()
    {
        return visualSettings;
    }

    public LoadingSettings GetLoadingSettings()
    {
        return loadingSettings;
    }

    /// <summary>
    /// Both getters look the controller up once and cache it, so they can be called before Start.
    /// </summary>
    public UIController GetUIController()
    {
        if (uiController == null)
        {
            uiController = FindObjectOfType<UIController>();
        }

        return uiController;
    }

    public GraphController GetGraphController()
    {
        if (graphController == null)
        {
            graphController = FindObjectOfType<GraphController>();
        }

        return graphController;
    }
}
