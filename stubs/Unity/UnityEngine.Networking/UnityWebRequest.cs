// Stand-in for UnityEngine.Networking: real HTTP through HttpClient; the request's AsyncOperation is
// done when the reply has come, so a coroutine that yields it waits for the reply.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler : IDisposable
    {
        public string text { get; internal set; }
        public void Dispose() { }
    }

    /// <summary>Image decoding is the renderer's part: the texture is a blank placeholder.</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public static Texture2D GetContent(UnityWebRequest www) => new Texture2D { name = www.m_Uri };
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here times out after 30 seconds; UnityWebRequest's own timeout defaults to
        /// none.
        /// </summary>
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        internal readonly string m_Uri;
        readonly WWWForm m_Form;
        long m_Code;

        UnityWebRequest(string uri, WWWForm form) { m_Uri = uri; m_Form = form; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, formData);

        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => m_Code >= 400;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage reply = m_Form == null
                        ? await s_Client.GetAsync(m_Uri)
                        : await s_Client.PostAsync(m_Uri, new FormUrlEncodedContent(m_Form.m_Fields));
                    m_Code = (long)reply.StatusCode;
                    downloadHandler.text = await reply.Content.ReadAsStringAsync();
                    if (isHttpError) error = "HTTP/1.1 " + m_Code + " " + reply.ReasonPhrase;
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.GetBaseException().Message;
                }
                op.m_Progress = 1f;
                op.m_Done = true;
            });
            return op;
        }

        public void Dispose() { }
    }
}
