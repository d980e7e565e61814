// Stand-in for UnityWebRequest and the yield instructions. Send() makes the real HTTP call with
// HttpClient and is done when it returns; responseCode is 0 when nothing answered.
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's UnityWebRequest has no timeout by default, whereas every request here fails
        /// after 5 seconds with responseCode 0.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly string url;
        readonly string method;
        string contentType;

        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public long responseCode { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public void SetRequestHeader(string name, string value)
        {
            // Any other header is dropped in this stub, whereas Unity sends every header that is
            // set.
            if (name == "Content-Type") contentType = value;
        }

        public AsyncOperation Send()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            var body = new ByteArrayContent(uploadHandler != null ? uploadHandler.data : new byte[0]);
            if (contentType != null) body.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
            message.Content = body;
            try
            {
                using (HttpResponseMessage response = client.Send(message))
                {
                    responseCode = (long)response.StatusCode;
                    if (downloadHandler != null) downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException)
            {
                responseCode = 0;
            }
            return new AsyncOperation { isDone = true };
        }

        // Lets go of the handlers and their buffers.
        public void Dispose()
        {
            uploadHandler = null;
            downloadHandler = null;
        }
    }
}
