/*
 * Turns a Graph into scene objects: one instantiated prefab per vertex at a random spot inside a
 * box, and one line object per edge drawn between its two vertex objects. VisualizeGraph runs
 * these steps in order: containers first, then all vertices, then edges, since each edge reads the
 * vertexObject links set in the vertex loop. Loading settings then decide whether node degree
 * drives colour through a palette and size through scaling. Edges finally take gradient colours
 * from their end nodes. The created objects are kept in lists that callers use to move, recolour
 * or name them.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using Enums;
using BionetXR.UI.ColorPalette;

namespace GraphPackage
{
    public class GraphTo3D : MonoBehaviour
    {
        public GameObject nodeNamePrefab;
        public GameObject nodePrefab;
        public List<VertexObject> vertexObjects;
        public List<EdgeObject> edgeObjects;
        public List<GameObject> nodeNameObjects = new List<GameObject>();
        private Graph graph;

        private GameObject networkContainer;
        private GameObject nodeContainer;
        private GameObject edgeContainer;
        /// <summary>
        /// Bounds of the placement box, read from Settings in Start. Until Start runs they stay 0,
        /// and every vertex is placed at the origin.
        /// </summary>
        private float height;
        private float width;
        private float depth;

        private LoadingSettings loadingSettings;

        // Start is called before the first frame update
        void Start()
        {
            height = Settings.Instance.height;
            width = Settings.Instance.width;
            depth = Settings.Instance.depth;
        }
        /// <summary>
        /// Each call builds a new container hierarchy and appends to the object lists without
        /// clearing them.
        /// </summary>
        public void VisualizeGraph(Graph graph)
        {
            CreateContainerObjects();

            this.graph = graph;

            foreach(var v in graph.vertices)
            {
                VertexObject vertex = CreateVertexObject(v);
                v.vertexObject = vertex;
                vertex.VertexModel = v;
            }
            foreach (var e in graph.edges)
            {
                EdgeObject edge = CreateEdgeObject(e);
                e.edgeObject = edge;
                edge.EdgeModel = e;
            }

            // An empty graph creates no vertex object, so loadingSettings may not be read yet.
            if(loadingSettings == null)
                loadingSettings = GameManager.Instance.GetLoadingSettings();
            if (loadingSettings.applyNodeDegreeEffectOnColor)
                AdjustNodesColor();
            if (loadingSettings.applyNodeDegreeEffectOnSize)
                AdjustNodeSize();

            // Runs last, so edge gradients read the vertex emission colours as they stand after
            // the optional adjustments.
            SetEdgesColor();
        }

        private void SetEdgesColor()
        {
            foreach (var edgeObject in edgeObjects)
            {
                edgeObject.SetDefaultGradientColor();
            }
        }

        /// <summary>
        /// Scales each node by its degree divided by 10, on top of the size set at creation: degree
        /// 5 halves the node, degree 20 doubles it, and degree 0 shrinks it to nothing.
        /// </summary>
        private void AdjustNodeSize()
        {
            foreach (var vertexObject in vertexObjects)
            {
                int nodeDegree = vertexObject.VertexModel.NodeDegree;
                var originalScale = vertexObject.transform.localScale;
                vertexObject.transform.localScale = new Vector3(originalScale.x* nodeDegree / 10, originalScale.y * nodeDegree / 10, originalScale.z * nodeDegree / 10);
            }
        }

        /// <summary>
        /// Maps each degree onto a palette spanning 0 to 30 and sends the same palette to the UI as
        /// a legend.
        /// </summary>
        private void AdjustNodesColor()
        {
            ColorPalette palette = new ColorPalette(ColorListGenerator.GetPredefinedGradientColorList(Settings.Instance.predefinedColors), minLimit:0, maxLimit:30);
            foreach (var vertexObject in vertexObjects)
            {
                float nodeDegree = vertexObject.VertexModel.NodeDegree;
                Color selectedColor = palette.GetColorOfValue(nodeDegree);
                vertexObject.MaterialHandler.SetDefaultEmmissionColor(selectedColor);
            }
            var colorDictionary = palette.GetPaletteAsDictionary();
            GameManager.Instance.GetUIController().ShowColorPalette(colorDictionary);
        }

        /// <summary>
        /// Linear rescale: with old range 0..10 and new range 0..1, a value of 5 becomes 0.5. Equal
        /// oldMin and oldMax divide by zero.
        /// </summary>
        private float NewValueInNewRange(float oldMin, float oldMax, float newMin, float newMax, float oldValue)
        {
            return ((oldValue - oldMin) * (newMax - newMin) / (oldMax - oldMin)) + newMin;
        }
        /// <summary>
        /// Blends from c1, fully opaque at 0, to c2, fully transparent at 1; a value of 0.5 gives
        /// the midpoint colour with alpha 0.5.
        /// </summary>
        public Color GetColor(Color c1, Color c2, float value)
        {
            Gradient gradient = new Gradient();
            GradientColorKey[] colorKeys = new GradientColorKey[2];
            colorKeys[0].color = c1;
            colorKeys[0].time = 0.0f;
            colorKeys[1].color = c2;
            colorKeys[1].time = 1.0f;

            GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];
            alphaKeys[0].alpha = 1f;
            alphaKeys[0].time = 0.0f;
            alphaKeys[1].alpha = 0f;
            alphaKeys[1].time = 1.0f;

            gradient.SetKeys(colorKeys, alphaKeys); 


            Color finalColor = gradient.Evaluate(value);

            return finalColor;
        }
        private void CreateContainerObjects()
        {
            networkContainer = new GameObject();
            networkContainer.name = "ProteinInteractionNetwork";
            networkContainer.transform.SetParent(GameManager.Instance.networkView.transform);

            nodeContainer = new GameObject();
            nodeContainer.name = "Nodes";
            nodeContainer.transform.SetParent(networkContainer.transform);

            edgeContainer = new GameObject();
            edgeContainer.name = "Edges";
            edgeContainer.transform.SetParent(networkContainer.transform);

        }

        private EdgeObject CreateEdgeObject(Edge e)
        {
            return CreateEdgeObject(e.startVertex.vertexObject, e.endVertex.vertexObject);
        }

        /// <summary>
        /// The Sprites/Default shader lets the LineRenderer's start and end colours show on the
        /// line. The two positions are set once here, and UpdateEdgeObjects refreshes them after
        /// vertices move.
        /// </summary>
        public EdgeObject CreateEdgeObject(VertexObject start, VertexObject end)
        {
            string name = start.name + "_" + end.name;
            GameObject edgeObj = new GameObject();
            edgeObj.name = name;
            EdgeObject edge = edgeObj.AddComponent<EdgeObject>();
            edge.StartVertex = start;
            edge.EndVertex = end;
            edgeObjects.Add(edge);
            LineRenderer renderer = edgeObj.AddComponent<LineRenderer>();
            renderer.startWidth = Settings.Instance.defaultEdgeThickness;
            renderer.endWidth = Settings.Instance.defaultEdgeThickness;
            renderer.material = new Material(Shader.Find("Sprites/Default"));
            renderer.startColor = Settings.Instance.defaultEdgeColor;
            renderer.endColor = Settings.Instance.defaultEdgeColor;
            renderer.SetPosition(0, start.transform.position);
            renderer.SetPosition(1, end.transform.position);
            edgeObj.transform.SetParent(edgeContainer.transform);
            return edge;
        }

        VertexObject CreateVertexObject(Vertex v) { return CreateVertexObject(v.name, GetRandomPosition()); }

        /// <summary>
        /// For an active prefab, Awake on its VertexObject runs inside Instantiate, so
        /// MaterialHandler exists before the emission colour is set below. The prefab's first child
        /// must carry a TextMeshPro label. In the VR version, nodes get a tenth of the configured
        /// size.
        /// </summary>
        VertexObject CreateVertexObject(string name, Vector3 position)
        {
            if(loadingSettings == null)
                loadingSettings = GameManager.Instance.GetLoadingSettings();

            GameObject obj = Instantiate(nodePrefab, position, Quaternion.identity);
            obj.name = name;
            obj.transform.SetParent(nodeContainer.transform);
            var scale = loadingSettings.nodeSize;
            if(GameManager.Instance.version == ProgramVersion.VR)
                scale = 0.1f * scale;
            obj.transform.localScale = new Vector3(scale, scale, scale);
            VertexObject vertex = obj.GetComponent<VertexObject>();
            vertex.MaterialHandler.SetDefaultEmmissionColor(loadingSettings.nodeColor);
            vertexObjects.Add(vertex);

            GameObject nameObj = obj.transform.GetChild(0).gameObject;
            var textMeshPro = nameObj.GetComponent<TextMeshPro>();
            textMeshPro.fontSize = loadingSettings.fontSize;
            textMeshPro.SetText(name);
            nodeNameObjects.Add(nameObj);

            return vertex;
        }

        Vector3 GetRandomPosition()
        {
            return new Vector3(UnityEngine.Random.Range(-width / 2f, width / 2f), UnityEngine.Random.Range(-height / 2f, height / 2f), UnityEngine.Random.Range(-depth / 2f, depth / 2f));
        }

        /// <summary>
        /// Call this after any vertex moves: each edge re-reads both endpoint positions and also
        /// resets its width to the default thickness.
        /// </summary>
        internal void UpdateEdgeObjects()
        {
            foreach (EdgeObject edge in edgeObjects)
            {
                edge.UpdateLine();
            }
        }

        public List<string> GetVertexNames()
        {
            List<string> names = new List<string>();
            // Uses the GameObject names, which CreateVertexObject sets to the vertex names.
            vertexObjects.ForEach(x => names.Add(x.name));
            return names;
        }

        /// <summary>
        /// Shows the default 0–30 palette legend again without recolouring any node.
        /// </summary>
        internal void ResetColorPalette()
        {
            ColorPalette palette = new ColorPalette(ColorListGenerator.GetPredefinedGradientColorList(Settings.Instance.predefinedColors), minLimit: 0, maxLimit: 30);
            var colorDictionary = palette.GetPaletteAsDictionary();
            GameManager.Instance.GetUIController().ShowColorPalette(colorDictionary);
        }
    }
}
