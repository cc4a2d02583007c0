using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;

public class PDBFile : MonoBehaviour
{
    public string downloadUrl = "https://files.rcsb.org/download/";

    public IEnumerator Download(string fileName)
    {
        // The name is inserted into the URL as given, without escaping.
        string url = downloadUrl + fileName + ".pdb";

        UnityWebRequest uwr = new UnityWebRequest(url);
        uwr.method = UnityWebRequest.kHttpVerbGET;
        // Raw bytes go to a .txt file, deleted if the request aborts.
        string resultFile = System.IO.Path.Combine(Application.persistentDataPath, fileName + ".txt");
        var dh = new DownloadHandlerFile(resultFile);
        dh.removeFileOnAbort = true;
        uwr.downloadHandler = dh;

        yield return uwr.SendWebRequest();
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            Debug.Log(uwr.error);
            // An error page is not an entry, so it is not kept.
            System.IO.File.Delete(resultFile);
        }
        else
        {
            Debug.Log("Download saved to: " + resultFile);
            // A .pdb copy of the saved file is also written next to it.
            System.IO.File.Copy(resultFile, string.Format("{0}/{1}.pdb", Application.persistentDataPath, fileName), true);
        }
        uwr.Dispose();
    }

}
