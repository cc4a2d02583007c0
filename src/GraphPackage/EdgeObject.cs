/*
 * Draws one graph edge as a two-point LineRenderer between two VertexObject transforms, and
 * switches its colour and width among a default, a selected and a dimmed look.
 * SetDefaultGradientColor takes the default colours from the end vertices' emission colours and
 * stores them. Select, Unselect and ClearSelection then swap between those stored colours and the
 * Settings values. UpdateLine must be called after either vertex moves, since the line points do
 * not follow the vertices on their own.
 */
using UnityEngine;

namespace GraphPackage
{
    public class EdgeObject : MonoBehaviour
    {
        public VertexObject StartVertex;
        public VertexObject EndVertex;
        public bool IsSelected;
        public Edge EdgeModel;

        Color defaultStartColor;
        Color defaultEndColor;
        /// <summary>
        /// Fetched in Start and again on demand by several methods, because GraphTo3D adds the
        /// LineRenderer and colours the edge in the same frame, before Start has run.
        /// </summary>
        LineRenderer lineRenderer;

        private void Start()
        {
            lineRenderer = GetComponent<LineRenderer>();
        }
        public EdgeObject(VertexObject start, VertexObject end)
        {
            this.StartVertex = start;
            this.EndVertex = end;
        }

        internal void UpdateLine()
        {
            if (lineRenderer == null)
            {
                lineRenderer = GetComponent<LineRenderer>();
            }
            SetThickness(Settings.Instance.defaultEdgeThickness);
            lineRenderer.SetPosition(0, StartVertex.transform.position);
            lineRenderer.SetPosition(1, EndVertex.transform.position);
        }
        private void ReturnDefaultColors()
        {
            if (lineRenderer == null)
            {
                lineRenderer = GetComponent<LineRenderer>();
            }
            lineRenderer.startColor = defaultStartColor;
            lineRenderer.endColor = defaultEndColor;
        }
        /// <summary>
        /// Uses the cached lineRenderer without fetching it, as SetThickness does, unlike
        /// ReturnDefaultColors and SetGradientColor.
        /// </summary>
        private void SetOneColor(Color color)
        {
            lineRenderer.startColor = color;
            lineRenderer.endColor = color;
        }

        /// <summary>
        /// The line shows the vertex colours at their own alpha now, while the stored defaults get
        /// alpha 0.6. ClearSelection later restores these 0.6 versions, not the colours set here.
        /// </summary>
        public void SetDefaultGradientColor()
        {
            Color startColor = StartVertex.GetCurrentEmissionColor();
            Color endColor = EndVertex.GetCurrentEmissionColor();

            float alpha = 0.6f;
            defaultStartColor = new Color(startColor.r, startColor.g, startColor.b, alpha);
            defaultEndColor = new Color(endColor.r, endColor.g, endColor.b, alpha);

            SetGradientColor(startColor, endColor);
        }
        private void SetGradientColor(Color start, Color end)
        {
            if (lineRenderer == null)
            {
                lineRenderer = GetComponent<LineRenderer>();
            }
            lineRenderer.startColor = start;
            lineRenderer.endColor = end;
        }
        private void SetThickness(float thickness)
        {
            lineRenderer.startWidth = thickness;
            lineRenderer.endWidth = thickness;
        }

        public void Select()
        {
            SetOneColor(Settings.Instance.selectedEdgeColor);
            SetThickness(Settings.Instance.selectedEdgeThickness);
            IsSelected = true;
        }

        /// <summary>
        /// Dims the edge to alpha 0.1 of its stored default colours, and leaves the width and
        /// IsSelected as they are.
        /// </summary>
        public void Unselect()
        {
            var c = new Color(defaultStartColor.r, defaultStartColor.g, defaultStartColor.b, 0.1f);
            lineRenderer.startColor = c;
            c = new Color(defaultEndColor.r, defaultEndColor.g, defaultEndColor.b, 0.1f);
            lineRenderer.endColor = c;
        }

        public void ClearSelection()
        {
            ReturnDefaultColors();
            SetThickness(Settings.Instance.defaultEdgeThickness);
            IsSelected = false;
        }
        public void ClearUnselection()
        {
            ReturnDefaultColors();
        }
        public void Reset()
        {
            ClearSelection();
        }

        internal void UpdateColor()
        {
            SetGradientColor(StartVertex.GetCurrentEmissionColor(), EndVertex.GetCurrentEmissionColor());
        }
    }
}
