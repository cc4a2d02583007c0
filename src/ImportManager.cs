/*
 * Rebuilds an exported network as plain scene objects. On Start it reads the JSON file named by
 * fileName into a NetworkModel. It then creates one sphere per stored node and one two-point line
 * per stored edge. The created objects carry only position, size and colour, with no graph or
 * selection behaviour.
 */
using UnityEngine;

public class ImportManager : MonoBehaviour
{
    public string fileName;
    // Start is called before the first frame update
    public void Start()
    {
        ExportImport.NetworkModel networkModel = ReadJson(fileName);
        GenerateModel(networkModel);

    }

    private void GenerateModel(ExportImport.NetworkModel networkModel)
    {
        foreach (var modelSphereObject in networkModel.modelSphereObjects)
        {
            CreateSphereObject(modelSphereObject);
        }

        foreach (var modelLineObject in networkModel.modelLineObjects)
        {
            CreateLine(modelLineObject);
        }
    }

    private void CreateSphereObject(ExportImport.ModelSphereObject mo)
    {
        GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        sphere.transform.position = mo.position;
        sphere.transform.localScale = mo.sphereSize;
        Material material = sphere.GetComponent<Renderer>().material;
        material.color = Color.white;
        // The base colour stays white and the stored colour is doubled as emission, so nodes glow
        // in their colour.
        material.SetColor("_EmissionColor", mo.color * 2f);
        material.EnableKeyword("_EMISSION");
    }

    private void CreateLine(ExportImport.ModelLineObject ml)
    {
        LineRenderer lr = new GameObject("Line").AddComponent<LineRenderer>();
        lr.startWidth = ml.thickness;
        lr.endWidth = ml.thickness;
        lr.material = new Material(Shader.Find("Sprites/Default"));
        lr.startColor = ml.startColor;
        lr.endColor = ml.endColor;
        lr.SetPosition(0, ml.startPos);
        lr.SetPosition(1, ml.endPos);
    }


    public ExportImport.NetworkModel ReadJson(string fileName)
    {
        // fileName is used directly as a path; a missing file makes ReadAllText throw before any
        // object is created.
        return JsonUtility.FromJson<ExportImport.NetworkModel>(System.IO.File.ReadAllText(fileName));
    }
}
