// Stand-in for UnityEngine.Networking: UnityWebRequest makes a real HTTP GET with System.Net.Http,
// written by a DownloadHandlerFile into its file; the errors are reported as the engine reports them.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal virtual void Receive(byte[] data)
        {
        }
    }

    public class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;
        /// <summary>
        /// This stub only stores removeFileOnAbort and never reads it; in Unity, setting it deletes
        /// the partly written file when the request is aborted.
        /// </summary>
        public bool removeFileOnAbort;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        internal override void Receive(byte[] data)
        {
            System.IO.File.WriteAllBytes(path, data);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest
    {
        public const string kHttpVerbGET = "GET";
        /// <summary>
        /// Every request here has a fixed 30-second timeout, and running past it is reported as a
        /// network error; in Unity, UnityWebRequest.timeout defaults to 0, which means no timeout.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        /// <summary>Sends the request and finishes it before returning, so runs repeat exactly.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
                using HttpResponseMessage response = client.Send(request);
                responseCode = (long)response.StatusCode;
                using MemoryStream body = new MemoryStream();
                response.Content.ReadAsStream().CopyTo(body);
                downloadHandler?.Receive(body.ToArray());
                if (responseCode >= 400)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is System.Threading.Tasks.TaskCanceledException)
            {
                isNetworkError = true;
                error = "Cannot connect to destination host";
            }
            return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true };
        }

        /// <summary>Nothing stays open once the request has finished, so there is nothing to release.</summary>
        public void Dispose()
        {
        }
    }
}
