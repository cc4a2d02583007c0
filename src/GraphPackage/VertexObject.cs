/*
 * Handles the scene side of a single vertex: dragging it with the mouse, telling single clicks
 * from double clicks, and highlighting it with its neighbors and edges. A release starts a
 * 0.25-second window. When the window ends, all selections are cleared, this vertex and its
 * neighborhood are highlighted and the rest are dimmed. Then a double click loads a protein model,
 * while a single click shows network parameters. Position changes go through graphController, and
 * interaction is switched off while a menu panel reports itself open.
 */
using System;
using TMPro;
using UnityEngine;

namespace GraphPackage
{
    public class VertexObject : MonoBehaviour, IMenuPanelObserver
    {
        public bool IsSelected;
        [HideInInspector]
        public Vertex VertexModel;
        [HideInInspector]
        public VertexMaterialHandler MaterialHandler;
        [HideInInspector]
        public Vector3 Displacement;

        /// <summary>
        /// Length in seconds of the window in which further releases count toward a double click.
        /// </summary>
        readonly float mouseTimerLimit = .25f;
        string info;

        Vector3 screenSpace;
        Vector3 offset;
        bool mouseClicksStarted;
        bool isDragging;
        int mouseClicks;
        GraphController graphController;
        UIController uiController;
        private MenuPanelObserver menuPanelObserver;

        private bool isInteractionEnabled = true;



        void Awake()
        {
            graphController = GameManager.Instance.GetGraphController();
            MaterialHandler = new VertexMaterialHandler(GetComponent<Renderer>());
            uiController = GameManager.Instance.GetUIController();
            this.IsSelected = false;


        }

        public void Start()
        {
            this.MaterialHandler.SetCurrentAsDefaultColor();

            menuPanelObserver  = MenuPanelObserver.Instance;
            menuPanelObserver.Subscribe(this);
        }

        /// <summary>
        /// Built once and cached. A name missing from the info table caches an empty string, so the
        /// lookup is not repeated. Each column appears as its name, a tab and its value, followed
        /// by a blank line.
        /// </summary>
        public string GetDetailProteinInfo()
        {
            if (info == null)
            {
                int index = GameManager.Instance.infoDataframe.GetIndex(this.name, "Gene names  (primary )");

                if (index == -1)
                {
                    info = string.Empty;
                }
                else
                {
                    var columnNames = GameManager.Instance.infoDataframe.GetColumnNames();
                    var row = GameManager.Instance.infoDataframe.GetRow(index);
                    info = string.Empty;
                    for (int i = 0; i < columnNames.Count; i++)
                    {
                        info += columnNames[i] + "\t" + row[i] + "\n\n";
                    }
                }


            }
            return info;
        }

        public void OnMouseDown()
        {
            if (!isInteractionEnabled) return;

            // Keeps the vertex's depth from the camera and the offset between its centre and the
            // grab point, so a drag neither jumps nor changes depth.
            screenSpace = Camera.main.WorldToScreenPoint(transform.position);
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
        }

        public void OnMouseDrag()
        {
            if (!isInteractionEnabled) return;

            Vector3 targetScreenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 newPos = Camera.main.ScreenToWorldPoint(targetScreenPos) + offset;

            graphController.UpdateVertexPosition(gameObject, newPos);
            isDragging = true;
            graphController.NotifyDraggingVertex(isDragging);
        }

        /// <summary>
        /// A drag also ends here and counts as a click. Only the first release in a window
        /// schedules the check; later releases only raise mouseClicks.
        /// </summary>
        public void OnMouseUp()
        {
            if (!isInteractionEnabled) return;

            // Every release ends a drag.
            isDragging = false;
            graphController.NotifyDraggingVertex(isDragging);

            mouseClicks += 1;
            if (mouseClicksStarted)
                return;

            mouseClicksStarted = true;
            // Invoke finds the method by its name string, so renaming CheckMouseDoubleClick breaks
            // this without a compile error.
            Invoke("CheckMouseDoubleClick", mouseTimerLimit);
        }

        private void CheckMouseDoubleClick()
        {
            if (!isInteractionEnabled) return;

                graphController.ClearSelections();

            Select();
            MakeOthersTransparent();

            if (mouseClicks > 1)
            {


                GameManager.Instance.LoadProteinModel(this);

            }
            else
            {

                ShowNetworkParameters();
            }
            mouseClicksStarted = false;
            mouseClicks = 0;
        }

        public void ShowNetworkParameters()
        {
            GameManager.Instance.GetUIController().SetNetworkParameters(name,VertexModel.NodeDegree,VertexModel.BetwennessCentrality,VertexModel.ClosenessCentrality);
        }

        private void SelectNeighbors()
        {
            foreach (var neighbor in VertexModel.GetNeighbors())
            {
                neighbor.vertexObject.Mark();
            }
        }

        /// <summary>
        /// Marks only this vertex red, unlike Select, which also marks neighbors and edges.
        /// </summary>
        public void Mark()
        {
            IsSelected = true;
            MaterialHandler.SetEmmissionColor(Color.red);
        }

        public void Unmark()
        {
            IsSelected = false;
            MaterialHandler.LoadDefaultEmissionColor();
        }
        private void ClearNeighborsSelection()
        {
            foreach (var neighbor in VertexModel.GetNeighbors())
            {
                neighbor.vertexObject.Unmark();
            }
        }

        private void SelectIndicentEdges()
        {
            foreach (Edge edge in VertexModel.incidentEdges)
            {
                if (edge.edgeObject != null)
                    edge.edgeObject.Select();
            }
        }

        private void ClearIndicentEdgesSelection()
        {
            foreach (Edge edge in VertexModel.incidentEdges)
            {
                if (edge.edgeObject != null)
                    edge.edgeObject.ClearSelection();
            }
        }
        /// <summary>
        /// Neighbors are marked red as well, so they show as selected next to this vertex.
        /// </summary>
        public void Select()
        {
            Mark();
            SelectIndicentEdges();
            SelectNeighbors();
        }

        private void MakeOthersTransparent()
        {
            graphController.SetUnselectedTransparent();
        }
        /// <summary>
        /// Swaps in the unselect material before raising transparency, so the transparency change
        /// applies to that material.
        /// </summary>
        public void SetAsTransparent()
        {
            MaterialHandler.ChangeMaterial(Settings.Instance.vertexUnselectMaterial);
            this.MaterialHandler.IncreaseTransparency();
        }

        /// <summary>
        /// Undoes Select for this vertex, its edges and its neighbors, then calls
        /// graphController.SetAllOpaque to undo the dimming requested by MakeOthersTransparent.
        /// </summary>
        public void ClearSelection()
        {
            Unmark();
            ClearIndicentEdgesSelection();
            ClearNeighborsSelection();
            SetOthersOpaque();
        }

        private void SetOthersOpaque()
        {

            graphController.SetAllOpaque();

        }

        public void SetAsOpaque()
        {
            MaterialHandler.LoadDefaultMaterial();

        }

        public void Reset()
        {
            SetAsOpaque();
            ClearSelection();
        }

        public Color GetCurrentEmissionColor()
        {
            return MaterialHandler.GetCurrentEmissionColor();
        }

        /// <summary>
        /// Called by MenuPanelObserver once Start has subscribed this vertex. While a panel is
        /// open, every mouse handler and the pending click check return early.
        /// </summary>
        public void NotifyForMenuPanelsState(bool isMenuPanelOpen)
        {
            isInteractionEnabled = !isMenuPanelOpen;
        }
    }
}
