// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest and its handlers). A request is sent
// synchronously when Send() is called, through one shared HttpClient; the returned operation is
// already done. `jar:file://<dataPath>!/assets/<name>` reads <dataPath>/StreamingAssets/<name>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request in this stub is cut off by the shared client after 30 seconds and then
        /// reported as "Request timeout", while a Unity request has no time limit unless its
        /// timeout property is set.
        /// </summary>
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string url;
        public string method = "GET";
        public DownloadHandler downloadHandler;
        public UploadHandler uploadHandler;

        public bool isDone { get; private set; }
        /// <summary>Set on a transport failure only; an HTTP error status is given by responseCode.</summary>
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public ulong downloadedBytes { get; private set; }
        public ulong uploadedBytes { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        /// <summary>Null or empty values are not sent.</summary>
        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

        public AsyncOperation Send()
        {
            var op = new AsyncOperation();
            byte[] body;
            try
            {
                body = url.StartsWith("jar:file://") ? ReadFile() : SendHttp();
            }
            catch (Exception e)
            {
                body = null;
                responseCode = 0;
                error = e is TaskCanceledException ? "Request timeout" : e is HttpRequestException ? "Cannot connect to destination host" : "Malformed URL";
            }
            if (body != null)
            {
                downloadedBytes = (ulong)body.Length;
                if (downloadHandler != null)
                    downloadHandler.m_Data = body;
            }
            isDone = true;
            op.Finish();
            return op;
        }

        byte[] ReadFile()
        {
            int bang = url.IndexOf("!/assets/", StringComparison.Ordinal);
            string path = Path.Combine(url.Substring(11, bang - 11), "StreamingAssets", url.Substring(bang + 9));
            if (!File.Exists(path))
            {
                responseCode = 404;
                error = "404 Not Found";
                return null;
            }
            responseCode = 200;
            return File.ReadAllBytes(path);
        }

        byte[] SendHttp()
        {
            using (var request = new HttpRequestMessage(new HttpMethod(method), url))
            {
                if (uploadHandler != null && uploadHandler.data != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
                    uploadedBytes = (ulong)uploadHandler.data.Length;
                }
                foreach (var h in m_Headers)
                {
                    if (string.IsNullOrEmpty(h.Value))
                        continue;
                    if (request.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                    else
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using (var response = s_Client.Send(request))
                {
                    responseCode = (long)response.StatusCode;
                    using (var ms = new MemoryStream())
                    {
                        response.Content.ReadAsStream().CopyTo(ms);
                        return ms.ToArray();
                    }
                }
            }
        }

        /// <summary>Holds no native resources here.</summary>
        public void Dispose() { }
    }

    public abstract class DownloadHandler
    {
        internal byte[] m_Data;

        public string text { get { return m_Data == null || m_Data.Length == 0 ? "" : Encoding.UTF8.GetString(m_Data); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>The texture is blank (nothing is decoded).</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;

        public Texture2D texture { get { return m_Texture ?? (m_Texture = new Texture2D(2, 2)); } }
    }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; } = "application/octet-stream";
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
