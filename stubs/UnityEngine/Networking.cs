// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest over HttpClient) and WWW.EscapeURL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        private byte[] _data;

        internal DownloadHandler()
        {
        }

        public string text => _data == null ? null : Encoding.UTF8.GetString(_data);

        // Receives the whole body on the worker thread.
        internal virtual void Receive(byte[] body) => _data = body;
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string _path;

        public DownloadHandlerFile(string path)
        {
            _path = path;
        }

        internal override void Receive(byte[] body)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllBytes(_path, body);
        }
    }

    public sealed class UploadHandlerRaw
    {
        internal readonly byte[] _data;

        public UploadHandlerRaw(byte[] data)
        {
            _data = data;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private readonly string _url;
        private readonly string _method;
        private readonly UploadHandlerRaw _uploadHandler;
        private long _responseCode;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandlerRaw uploadHandler)
        {
            _url = url;
            _method = method;
            this.downloadHandler = downloadHandler;
            _uploadHandler = uploadHandler;
        }

        public DownloadHandler downloadHandler { get; }

        public bool isDone { get; private set; }

        public bool isNetworkError { get; private set; }

        public bool isHttpError => _responseCode >= 400;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public void SetRequestHeader(string name, string value) => _headers[name] = value;

        // Nothing native to release here.
        public void Dispose()
        {
        }

        // Sends on a worker thread; the operation completes on the loop thread.
        public AsyncOperation SendWebRequest()
        {
            var operation = new AsyncOperation();
            Task.Run(RunAsync).ContinueWith(_ => Engine.PostToLoop(() =>
            {
                isDone = true;
                operation.Complete();
            }));
            return operation;
        }

        private async Task RunAsync()
        {
            try
            {
                using (var message = new HttpRequestMessage(new HttpMethod(_method), _url))
                {
                    if (_uploadHandler != null)
                    {
                        message.Content = new ByteArrayContent(_uploadHandler._data);
                    }
                    // Content-Type and the like belong to the body's headers.
                    foreach (var header in _headers)
                    {
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        {
                            message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    using (var response = await Client.SendAsync(message).ConfigureAwait(false))
                    {
                        var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        _responseCode = (long)response.StatusCode;
                        downloadHandler?.Receive(body);
                    }
                }
            }
            catch (Exception)
            {
                isNetworkError = true;
            }
        }
    }
}

namespace UnityEngine
{
    public static class WWW
    {
        // Form-style escaping as Unity's: spaces become '+', other reserved bytes %XX (upper case hex).
        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*')
                {
                    sb.Append(c);
                }
                else if (c == ' ')
                {
                    sb.Append('+');
                }
                else
                {
                    sb.Append('%').Append(b.ToString("X2"));
                }
            }
            return sb.ToString();
        }
    }
}
