/*
 * Draws a cube outline as twelve child LineRenderer objects. SetWireCube first creates the
 * children, then takes the line color from Settings, then positions every line. DrawWireCube
 * requires MakeEdges to have run first, because it indexes the edges list by edge number.
 */
using UnityEngine;
using System.Collections.Generic;

public class WireCube : MonoBehaviour
{
    public Color color;

    Vector3 size;
    List<GameObject> edges;

    public void SetWireCube(Vector3 center, Vector3 size)
    {
        this.size = size;
        MakeEdges();

        // Overrides any inspector color and must come before DrawWireCube, because DrawLine reads
        // this field.
        color = Settings.Instance.displayAreaColor;

        DrawWireCube();
    }

    void DrawWireCube()
    {
        // Corner index bits choose the side: bit 0 gives -x, bit 1 gives -z and bit 2 gives +y. A
        // size of (10,4,6) puts corner 0 at (5,-2,3) and corner 7 at (-5,2,-3).
        Vector3[] vertices = new Vector3[]
            {
            new Vector3(size.x/2, -size.y/2, size.z/2),
            new Vector3(-size.x/2, -size.y/2, size.z/2),
            new Vector3(size.x/2, -size.y/2, -size.z/2),
            new Vector3(-size.x/2, -size.y/2, -size.z/2),
            new Vector3(size.x/2, size.y/2, size.z/2),
            new Vector3(-size.x/2, size.y/2, size.z/2),
            new Vector3(size.x/2, size.y/2, -size.z/2),
            new Vector3(-size.x/2, size.y/2, -size.z/2)
            };

        // Four bottom edges, four top edges and four verticals, twelve pairs in all, matching the
        // twelve objects MakeEdges creates. The pairs are stored as floats and cast back to
        // indices.
        Vector2[] edgePairs = new Vector2[]
           {
            new Vector2(0, 1),
            new Vector2(0, 2),
            new Vector2(2, 3),
            new Vector2(1, 3),

            new Vector2(3, 7),
            new Vector2(7, 5),
            new Vector2(5, 4),
            new Vector2(4, 6),
            new Vector2(6, 7),

            new Vector2(4, 0),
            new Vector2(6, 2),
            new Vector2(5, 1)
           };

        int i = 0;
        foreach (Vector2 pair in edgePairs)
        {
            LineRenderer line = edges[i].GetComponent<LineRenderer>();
            DrawLine(line, vertices[(int)pair.x], vertices[(int)pair.y]);
            i++;
        }
    }

    LineRenderer DrawLine(LineRenderer line, Vector3 start, Vector3 end)
    {
        line.SetPosition(0, start);
        line.SetPosition(1, end);
        line.startWidth = 0.5f;
        line.endWidth = 0.5f;
      
        // Each line gets a new material using the Sprites/Default shader, so the start and end
        // colors set below are the ones displayed.
        line.material = new Material(Shader.Find("Sprites/Default"));
        line.startColor = color;
        line.endColor = color;

        return line;
    }


    /// <summary>
    /// Creates twelve edge objects, one per entry in edgePairs, each parented to this object.
    /// </summary>
    void MakeEdges()
    {
        edges = new List<GameObject>();
        for(int i=0;i<12;i++)
        {
            GameObject edge = new GameObject();
            edge.name = "edge" + i;
            edge.AddComponent<LineRenderer>();
            edge.transform.SetParent(transform);

            edges.Add(edge);
        }
    }
}
