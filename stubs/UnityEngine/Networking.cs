// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP request through HttpClient,
// whose answer the game waits for as an AsyncOperation.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandlerRaw
    {
        internal readonly byte[] m_Data;

        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    public class DownloadHandlerBuffer
    {
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Five-second timeout for every request, where Unity's UnityWebRequest has no timeout
        /// unless one is set.
        /// </summary>
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly HttpRequestMessage m_Request;
        string m_ContentType;

        public UnityWebRequest(string url, string method) { m_Request = new HttpRequestMessage(new HttpMethod(method), url); }

        public UploadHandlerRaw uploadHandler { get; set; }

        public DownloadHandlerBuffer downloadHandler { get; set; }

        public long responseCode { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            if (name == "Content-Type") m_ContentType = value;
            else m_Request.Headers.TryAddWithoutValidation(name, value);
        }

        public AsyncOperation SendWebRequest()
        {
            if (uploadHandler != null)
            {
                m_Request.Content = new ByteArrayContent(uploadHandler.m_Data);
                if (m_ContentType != null) m_Request.Content.Headers.TryAddWithoutValidation("Content-Type", m_ContentType);
            }
            Task task = Task.Run(async () =>
            {
                try
                {
                    // Only the status code is kept; the body is never read into downloadHandler.
                    using (HttpResponseMessage response = await s_Client.SendAsync(m_Request)) responseCode = (long)response.StatusCode;
                }
                catch (Exception e)
                {
                    Debug.LogError("UnityWebRequest " + m_Request.RequestUri + ": " + e.Message);
                }
            });
            return new AsyncOperation { m_Finished = () => task.IsCompleted };
        }

        public void Dispose() { m_Request.Dispose(); }
    }
}
