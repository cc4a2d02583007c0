using UnityEngine;
using GraphPackage;
using GraphPackage.Layouts;
using GraphPackage.ShortestPathAlgorithms;
using System.Diagnostics;
using GraphPackage.SubnetworkAlgorithms;
using System.Collections.Generic;
using BionetXR.UI.ColorPalette;
using System.Linq;
using UnityEngine.Rendering;

/// <summary>
/// Owns the logical graph and its 3D view, the layout, selection and the subnetwork highlighting.
/// </summary>
public class GraphController : MonoBehaviour
{
    /// <summary>
    /// Generated graph logically.
    /// </summary>
    [HideInInspector]
    public Graph Graph { get; private set; }
    public Color GradientColor;
    private GraphTo3D graph3D;

    // Layout
    private ILayout layout;
    private Stopwatch sw;

    // Display object
    private GameObject displayFrameObject;

    private bool applyLayout;

    // Subnetwork Analysis properties
    private List<Vertex> visibleVertices;
    private List<Edge> visibleEdges;
    private bool showingSpecificItems;
    private bool colorPaletteChanged;

    // Settings
    private Settings settings;
    private LoadingSettings loadingSettings;

    // Selection controller handles the things about VertexObject and EdgeObject, when they are clicked.
    private SelectionController selectionController;
    private CameraController cameraController;

    private void Start()
    {
        graph3D = gameObject.GetComponent<GraphTo3D>();
        settings = Settings.Instance;
        cameraController = GameManager.Instance.mainCamera.GetComponent<CameraController>();
    }

    /// <summary>
    /// According to the layout name, creates the layout of the graph.
    /// </summary>
    internal void SetLayout(string layoutName)
    {
        if (layoutName == "SingleCircleLayoutBtn")
        {
            // The layout name comes from the UI button name; any unknown name falls back to the
            // force directed layout.
            layout = new SingleCircularLayout(Graph.vertices);
        }
        else if (layoutName == "SingleCircleLouvainLayoutBtn")
        {
            layout = new CustomCircularLayout(Graph);
        }
        else
        {
            layout = new FruchtermanReingoldForceDirectedLayout(graph3D);
        }
    }

    /// <summary>
    /// Generates a BioInteraction network from the file or the default network.
    /// </summary>
    /// <param name="file"></param>
    public void GenerateGraph(File file)
    {
        // Timing starts here and is stopped by NotifyLayoutApplicationFinished, so it covers graph
        // building, 3D generation and layout.
        sw = new Stopwatch();
        sw.Start();

        Graph = new Graph();

        // An unloaded file, as in the web build, gives the default network.
        if (!file.isFileLoaded)
        {
            Graph.CreateDefaultNetwork();
        }
        else
        {
            Graph.CreateFromFile(file, Settings.Instance.nodeLimit);
        }

        // A new graph needs a new selection controller bound to it.
        selectionController = new SelectionController(Graph);
    }

    /// <summary>
    /// Generates 3D version of the current BioInteraction network.
    /// </summary>
    public void Generate3DGraph()
    {
        graph3D.VisualizeGraph(Graph);
    }

    /// <summary>
    /// Forces the layout to apply the layout algorithm on 3D network.
    /// </summary>
    public void ApplyLayout()
    {
        // The frame is built from settings width, height and depth and parented under the
        // ProteinInteractionNetwork object, which has to exist.
        CreateDisplayAreaFrame();
        applyLayout = true;
        layout.Apply(settings.iteration);
        NotifyLayoutApplicationFinished();
    }

    public void Update()
    {
    }

    /// <summary>
    /// This method is called by ApplyLayout when the layout algorithm apply method has been finished.
    /// </summary>
    public void NotifyLayoutApplicationFinished()
    {
        sw.Stop();
        UnityEngine.Debug.Log(sw.Elapsed);
        applyLayout = false;
    }

    /// <summary>
    /// Creates a transparent cube object to display the volume of nodes.
    /// </summary>
    private void CreateDisplayAreaFrame()
    {
        displayFrameObject = new GameObject();
        displayFrameObject.name = "wireObject";
        displayFrameObject.transform.SetParent(GameObject.Find("ProteinInteractionNetwork").transform);
        displayFrameObject.AddComponent<WireCube>().SetWireCube(Vector3.zero, new Vector3(settings.width, settings.height, settings.depth));
    }

    /// <summary>
    /// Updates the position of the given node GameObject on the 3D network and forces layout to adjust other objects.
    /// </summary>
    internal void UpdateVertexPosition(GameObject nodeObject, Vector3 curPosition)
    {
        nodeObject.transform.position = curPosition;

        // With forces on, a drag moves the other nodes too; otherwise only the edges attached to
        // the moved node follow it.
        if (!settings.disableForceWhenDragging)
        {
            layout.UpdateGraph();
        }
        else
        {
            graph3D.UpdateEdgeObjects();
        }
    }

    /// <summary>
    /// Sets the visibility of node's name objects.
    /// </summary>
    internal void SetNodeNameVisibility(bool isOn)
    {
        GameManager.Instance.GetVisualSettings().isNodeNameVisible = isOn;
        foreach (GameObject nodeNameObject in graph3D.nodeNameObjects)
        {
            nodeNameObject.SetActive(isOn);
        }
    }

    internal void NotifyDraggingVertex(bool isDragging)
    {
        // Camera rotation is paused while a node is dragged so the same mouse motion does not do
        // both.
        cameraController.CanRotate = !isDragging;
    }

    /// <summary>
    /// Sets the visibility of the display frame object.
    /// </summary>
    internal void SetDisplayFrameVisibility(bool isOn)
    {
        GameManager.Instance.GetVisualSettings().isDisplayFrameVisible = isOn;
        // Throws if no layout has been applied yet, since the frame is created only in
        // ApplyLayout.
        displayFrameObject.SetActive(isOn);
    }

    internal GraphTo3D GetGraph3D()
    {
        return graph3D;
    }

    internal void ShowSubnetwork(List<string> seedNodeNames, string alg, int iteration, Color blendingColor)
    {
        // Hidden items from an earlier subnetwork are restored first so results do not build on
        // each other.
        ShowAllItems();
        List<Vertex> seedVertices = new List<Vertex>();

        foreach (string nodeName in seedNodeNames)
        {
            // Unknown names are left out.
            if (Graph.HasVertex(nodeName))
                seedVertices.Add(Graph.GetVertex(nodeName));
        }

        if (alg == "All-Pairs SP")
        {
            ShowSubnetworkWithAPSH(seedVertices);
        }
        else if (alg == "Steiner Tree")
        {
            ShowSubnetworkWithSteinerTree(seedVertices);
        }
        else if (alg == "Random Walk")
        {
            ShowSubnetworkWithNetworkPropagation(seedVertices, iteration, blendingColor);
            // Tells ResetNetwork that node colours were changed and need restoring.
            colorPaletteChanged = true;
        }
    }

    /// <summary>
    /// Shows a subnetwork of the seed nodes with APSH algorithm. Subnetwork is resultant shortest paths instances.
    /// </summary>
    private void ShowSubnetworkWithAPSH(List<Vertex> vertices)
    {
        FloydWarshalAlgorithm APSH = new FloydWarshalAlgorithm(Graph);

        List<ShortestPath> subnetworkPaths = new List<ShortestPath>();

        // Both directions of each pair are searched; with n seeds that is n*(n-1) searches, e.g. 4
        // seeds give 12.
        for (int i = 0; i < vertices.Count; ++i)
        {
            for (int j = 0; j < vertices.Count; ++j)
            {
                if (i != j)
                {
                    ShortestPath shortestPath = APSH.FindShortestPath(vertices[i], vertices[j]);
                    subnetworkPaths.Add(shortestPath);
                }
            }
        }

        visibleEdges = new List<Edge>();
        visibleVertices = new List<Vertex>();

        foreach (ShortestPath path in subnetworkPaths)
        {
            Vertex preVertex = null;
            foreach (Vertex vertex in path.vertexList)
            {
                // A vertex shared by several paths is added once, but a shared edge may be added
                // more than once; only membership is checked later.
                if (!visibleVertices.Contains(vertex))
                {
                    visibleVertices.Add(vertex);
                }

                if (preVertex != null)
                {
                    // Consecutive path vertices are joined by an edge, looked up in the graph to
                    // get the one that owns the 3D object.
                    Edge edge = Graph.GetEdge(vertex, preVertex);
                    visibleEdges.Add(edge);
                }

                preVertex = vertex;
            }
        }

        ShowSpecificItems(visibleVertices, visibleEdges);
        // Seed vertices are selected after everything else is hidden so they stand out within the
        // subnetwork.
        MarkSelectedVertices(vertices);
    }

    internal void SetAllOpaque()
    {
        foreach (Vertex vertex in Graph.vertices)
        {
            VertexObject vertexObject = vertex.vertexObject;
            // Selected items keep their highlight; only the rest are restored or dimmed.
            if (!vertexObject.IsSelected)
            {
                vertexObject.SetAsOpaque();
            }
        }

        foreach (Edge edge in Graph.edges)
        {
            EdgeObject edgeObject = edge.edgeObject;
            if (!edgeObject.IsSelected)
            {
                edgeObject.ClearUnselection();
            }
        }
    }

    internal void SetUnselectedTransparent()
    {
        foreach (Vertex vertex in Graph.vertices)
        {
            VertexObject vertexObject = vertex.vertexObject;
            if (!vertexObject.IsSelected)
            {
                vertexObject.SetAsTransparent();
            }
        }

        foreach (Edge edge in Graph.edges)
        {
            EdgeObject edgeObject = edge.edgeObject;
            if (!edgeObject.IsSelected)
            {
                edgeObject.Unselect();
            }
        }
    }

    internal void MarkInGraph(List<string> list)
    {
        ClearSelections();

        foreach (string node in list)
        {
            UnityEngine.Debug.Log(node);
            Vertex v = Graph.GetVertex(node);
            UnityEngine.Debug.Log(v == null);
            // A name that is not in the graph is passed over.
            if (v != null)
                v.vertexObject.Mark();
        }
    }

    /// <summary>
    /// Shows a subnetwork of the seed nodes with Kou's Steiner Tree algorithm.
    /// </summary>
    private void ShowSubnetworkWithSteinerTree(List<Vertex> vertices)
    {
        KouSTAlgorithm kouST = new KouSTAlgorithm(this.Graph, vertices);
        List<Edge> steinerTree = kouST.FindSteinerTree();

        visibleVertices = new List<Vertex>();
        visibleEdges = new List<Edge>();

        foreach (Edge edge in steinerTree)
        {
            // The tree's vertices are collected from edge ends, so a single seed with no edges
            // shows nothing.
            if (!visibleVertices.Contains(edge.startVertex))
            {
                visibleVertices.Add(edge.startVertex);
            }
            if (!visibleVertices.Contains(edge.endVertex))
            {
                visibleVertices.Add(edge.endVertex);
            }
        }

        foreach (Edge edge in steinerTree)
        {
            // Tree edges are replaced by the graph's own edges, which carry the edgeObject to keep
            // visible.
            Edge graphEdge = Graph.GetEdge(edge.startVertex, edge.endVertex);
            visibleEdges.Add(graphEdge);
        }

        ShowSpecificItems(visibleVertices, visibleEdges);
        MarkSelectedVertices(vertices);
    }

    private void ShowSubnetworkWithNetworkPropagation(List<Vertex> vertices, int kSteps, Color blendingColor)
    {
        if (loadingSettings == null)
        {
            loadingSettings = GameManager.Instance.GetLoadingSettings();
        }

        NetworkPropagation networkPropagation = new NetworkPropagation(Graph, vertices, kSteps);
        Dictionary<Vertex, float> rankedNodes = networkPropagation.GetRankedNodes();

        List<Vertex> nodes = rankedNodes.Keys.ToList();
        List<float> scores = rankedNodes.Values.ToList();

        // Ten gradient steps from the node colour to the blending colour, mapped to scores from 0
        // to 2.
        ColorPalette colorPalette = new ColorPalette(ColorListGenerator.GetGradientColorList(loadingSettings.nodeColor, blendingColor, 10), 0f, 2f);

        // Keys and values of one dictionary are listed in matching order, so index i pairs a node
        // with its score.
        for (int i = 0; i < scores.Count; i++)
        {
            float score = scores[i];
            Color color = colorPalette.GetColorOfValue(score);
            nodes[i].vertexObject.MaterialHandler.SetEmmissionColor(color);
        }

        // Edges are recoloured after the nodes, from their end nodes' new colours.
        foreach (EdgeObject edgeObject in graph3D.edgeObjects)
        {
            edgeObject.UpdateColor();
        }

        GameManager.Instance.GetUIController().ShowColorPalette(colorPalette.GetPaletteAsDictionary());
    }

    private void MarkSelectedVertices(List<Vertex> vertices)
    {
        // Previous selections are cleared so only the given seeds remain selected.
        ClearSelections();

        foreach (Vertex vertex in vertices)
        {
            vertex.vertexObject.Select();
        }
    }

    /// <summary>
    /// Shows the vertices and edges in the parameters.
    /// </summary>
    /// <param name="visibleVertices"></param>
    /// <param name="visibleEdges"></param>
    public void ShowSpecificItems(List<Vertex> visibleVertices, List<Edge> visibleEdges)
    {
        // Items are only hidden here; ShowAllItems relies on the visible lists to know which ones
        // to reactivate.
        showingSpecificItems = true;
        foreach (Vertex vertex in Graph.vertices)
        {
            if (!visibleVertices.Contains(vertex))
            {
                vertex.vertexObject.gameObject.SetActive(false);
            }
        }

        foreach (Edge edge in Graph.edges)
        {
            if (!visibleEdges.Contains(edge))
            {
                edge.edgeObject.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows all vertices and edges.
    /// </summary>
    public void ShowAllItems()
    {
        showingSpecificItems = false;
        // Everything outside the last visible lists was hidden, so only those are switched back
        // on.
        if (visibleVertices != null && visibleVertices.Count > 0)
        {
            foreach (Vertex vertex in Graph.vertices)
            {
                if (!visibleVertices.Contains(vertex))
                {
                    vertex.vertexObject.gameObject.SetActive(true);
                }
            }
        }

        if (visibleEdges != null && visibleEdges.Count > 0)
        {
            foreach (Edge edge in Graph.edges)
            {
                if (!visibleEdges.Contains(edge))
                {
                    edge.edgeObject.gameObject.SetActive(true);
                }
            }
        }
    }

    public void ShowCommunities(Dictionary<int, List<Vertex>> communities)
    {
        foreach (KeyValuePair<int, List<Vertex>> entry in communities)
        {
            Vector3 averageVector = Vector3.zero;
            float distanceFromAV = 0;
            foreach (Vertex vertex in entry.Value)
            {
                averageVector += vertex.vertexObject.transform.position;
            }
            // Dividing by Count gives NaN for an empty community.
            averageVector /= entry.Value.Count;
            foreach (Vertex vertex in entry.Value)
            {
                // The largest distance from the centroid is the radius; the unit sphere has
                // diameter 1, so the scale is twice that.
                if (Vector3.Distance(vertex.vertexObject.transform.position, averageVector) > distanceFromAV)
                {
                    distanceFromAV = Vector3.Distance(vertex.vertexObject.transform.position, averageVector);
                }
            }
            GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            sphere.transform.position = averageVector;
            sphere.transform.localScale = new Vector3(distanceFromAV, distanceFromAV, distanceFromAV) * 2;
            Material material = sphere.GetComponent<Renderer>().material;
            material.color = new Color(1f, 1f, 1f, 0.5f);
            // Mode 3 is the standard shader's transparent rendering mode. The mode only names it: the
            // blending, depth writes, keyword and render queue are what make the alpha of 0.5 take
            // effect.
            material.SetFloat("_Mode", 3);
            material.SetFloat("_SrcBlend", (int)BlendMode.One);
            material.SetFloat("_DstBlend", (int)BlendMode.OneMinusSrcAlpha);
            material.SetFloat("_ZWrite", 0);
            material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
            material.renderQueue = (int)RenderQueue.Transparent;
        }
    }

    /// <summary>
    /// Finds shortests path between two nodes, start and end values are the names of the vertices.
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    internal void FindShortestPath(string start, string end)
    {
        // Earlier highlights are cleared before the new path is marked.
        ClearSelections();
        ShortestPathController.ShowShortestPath(Graph, start, end);
    }

    /// <summary>
    /// Deselects all selected objects.
    /// </summary>
    public void ClearSelections()
    {
        if (selectionController != null)
        {
            selectionController.ClearSelections();
        }
    }

    public void ResetNetwork()
    {
        foreach (VertexObject vertex in graph3D.vertexObjects)
        {
            vertex.Reset();
        }

        foreach (EdgeObject edgeObject in graph3D.edgeObjects)
        {
            edgeObject.Reset();
        }

        if (showingSpecificItems)
        {
            ShowAllItems();
        }

        // Colours are reset only after a random walk and only when node degree drives colour.
        if (colorPaletteChanged && loadingSettings.applyNodeDegreeEffectOnColor)
        {
            colorPaletteChanged = false;
            graph3D.ResetColorPalette();
        }
    }
}
