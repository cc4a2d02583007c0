/*
 * Builds a scrolling list of toggles, one per string, and reports which are switched on.
 * SpawnOptions clones the template under the content object, which is the first child of this
 * transform's first child, and appends each clone to options. optionsData and options line up by
 * index only when spawning starts from an empty options list, and Select and
 * GetSelectedOptionsIndex depend on that match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MultiselectionList : MonoBehaviour
{
    public Toggle template;
    public List<string> optionsData;
    public List<Toggle> options;
    private float sizeRatio = 10;
    GameObject content;
    void Start()
    {
        content = transform.GetChild(0).GetChild(0).gameObject;
    }

    public void SpawnOptions(List<string> optionsData)
    {
        this.optionsData = optionsData;
        // SpawnOptions may be called before Start has run, so the content object is looked up here
        // as well.
        if (content == null)
        {
            content = transform.GetChild(0).GetChild(0).gameObject;
        }
        foreach (string option in optionsData)
        {
            Toggle optionObject = Instantiate(template, Vector3.zero, Quaternion.identity);
            optionObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = option;
            optionObject.transform.SetParent(content.transform);
            optionObject.transform.localPosition = new Vector3(optionObject.transform.position.x, transform.position.y, 0);
            optionObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            optionObject.transform.localScale = new Vector3(2, 2, 2);
            options.Add(optionObject);
        }
        SetContentSize();
    }

    private void SetContentSize()
    {
        int optionCount = options.Count;
        // Height grows by 500 for each full ten options because of integer division: 9 options
        // give 0 and 25 give 1000.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (optionCount / 10) * 500);
    }

    public List<string> GetSelectedOptionsData()
    {
        List<string> selectedNodeNames = new List<string>();
        foreach (Toggle option in this.options)
        {
            if (option.isOn == true)
            {
                Debug.Log("* " + option.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text);
                selectedNodeNames.Add(option.GetComponentInChildren<TextMeshProUGUI>().text);
            }
        }
        return selectedNodeNames;
    }

    public List<int> GetSelectedOptionsIndex()
    {
        List<int> selectedNodes = new List<int>();

        for (int i = 0; i < options.Count; i++)
        {
            if (options[i].isOn)
            {
                selectedNodes.Add(i);
            }
        }
        return selectedNodes;
    }

    internal void Select(List<string> tokens)
    {
        foreach (string token in tokens)
        {
            // Tokens not found in optionsData are ignored, and for a duplicate entry only the
            // first match is switched on; Select never turns any toggle off.
            if (optionsData.Contains(token))
            {
                int index = optionsData.IndexOf(token);
                options[index].isOn = true;
            }
        }

    }
}
