// Stand-in for the Unity engine: UnityWebRequest, making real HTTP requests with HttpClient on a background task. What
// arrives is handed to the download handler during frames (EngineHost.RunFrame), and the request is done on a later frame.
// While a request waits on the network, its frame waits up to EngineHost.FrameDeltaTime of real time for news, so frames
// pass roughly in step with the clock instead of running out before the reply comes.
// As in the Unity versions this game targets, an HTTP error status leaves error null (isHttpError, responseCode tell it).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST";

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = true, MaxAutomaticRedirections = 32, UseCookies = false })
        { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> responseHeaders;
        UnityWebRequestAsyncOperation operation;
        CancellationTokenSource cancel;
        readonly ConcurrentQueue<byte[]> arrived = new ConcurrentQueue<byte[]>();
        // written by the background task, read on the main thread
        volatile bool headersIn, finished;
        readonly ManualResetEventSlim news = new ManualResetEventSlim();
        volatile string failure;
        long status;
        internal string reason;
        long? contentLength;
        Dictionary<string, string> headersGot;
        bool started, aborted, headersApplied;

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public bool chunkedTransfer { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public ulong downloadedBytes { get; private set; }
        public ulong uploadedBytes { get; private set; }
        public float uploadProgress { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            if (started) throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
            requestHeaders[name] = value;
        }

        [Obsolete("Use SendWebRequest")]
        public AsyncOperation Send() => SendWebRequest();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (started) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            started = true;
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            HttpRequestMessage message = null;
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri target) && (target.Scheme == "http" || target.Scheme == "https"))
            {
                message = Message(target);
                cancel = new CancellationTokenSource();
                if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                var token = cancel.Token;
                Task.Run(() => Run(message, token));
            }
            else { failure = "Cannot connect to destination host"; finished = true; }
            EngineHost.EveryFrame(Step);
            return operation;
        }

        HttpRequestMessage Message(Uri target)
        {
            var m = new HttpRequestMessage(new HttpMethod(method), target);
            byte[] body = uploadHandler?.data;
            if (body != null && method != kHttpVerbGET && method != kHttpVerbHEAD)
            {
                m.Content = new ByteArrayContent(body);
                m.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
            }
            foreach (var kv in requestHeaders)
                if (!m.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && m.Content != null)
                {
                    m.Content.Headers.Remove(kv.Key);
                    m.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                }
            if (chunkedTransfer && m.Content != null) m.Headers.TransferEncodingChunked = true;
            return m;
        }

        async Task Run(HttpRequestMessage message, CancellationToken token)
        {
            try
            {
                using (message)
                using (var response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    status = (long)response.StatusCode;
                    reason = response.ReasonPhrase;
                    contentLength = response.Content.Headers.ContentLength;
                    headersGot = response.Headers.Concat(response.Content.Headers)
                        .GroupBy(h => h.Key, StringComparer.OrdinalIgnoreCase)
                        .ToDictionary(g => g.Key, g => string.Join(", ", g.SelectMany(h => h.Value)), StringComparer.OrdinalIgnoreCase);
                    headersIn = true;
                    news.Set();
                    if (method != kHttpVerbHEAD)
                    {
                        using var stream = await response.Content.ReadAsStreamAsync(token);
                        var buffer = new byte[65536];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, token)) > 0) { arrived.Enqueue(buffer.AsSpan(0, n).ToArray()); news.Set(); }
                    }
                }
            }
            catch (OperationCanceledException) { failure = aborted ? "Request aborted" : "Request timeout"; }
            catch (HttpRequestException e) { failure = Describe(e); }
            catch (Exception e) { failure = e.Message; }
            finally { finished = true; news.Set(); }
        }

        static string Describe(HttpRequestException e)
        {
            for (Exception x = e; x != null; x = x.InnerException)
            {
                if (x is SocketException s)
                    return s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.NoData || s.SocketErrorCode == SocketError.TryAgain
                        ? "Cannot resolve destination host" : s.SocketErrorCode == SocketError.TimedOut ? "Request timeout" : "Cannot connect to destination host";
                if (x is AuthenticationException) return "Unable to complete SSL connection";
            }
            return e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host"
                : e.HttpRequestError == HttpRequestError.ConnectionError ? "Cannot connect to destination host" : "Generic/unknown HTTP error";
        }

        // One frame's share of the work on the main thread; true once the request is finished.
        bool Step()
        {
            if (isDone) return true;
            news.Reset();
            // Here the main thread blocks for up to one frame's time waiting for the background
            // task, unlike Unity, which never holds up a frame on the network.
            if (!finished && arrived.IsEmpty && !(headersIn && !headersApplied)) news.Wait(TimeSpan.FromSeconds(EngineHost.FrameDeltaTime));
            if (headersIn && !headersApplied)
            {
                headersApplied = true;
                responseCode = status;
                responseHeaders = headersGot;
                // Upload progress jumps from nothing to complete when the response headers arrive,
                // unlike Unity, which raises it while the body is being sent.
                uploadedBytes = (ulong)(uploadHandler?.data?.Length ?? 0);
                uploadProgress = 1f;
                if (uploadHandler != null) uploadHandler.progress = 1f;
                if (contentLength.HasValue) downloadHandler?.ContentLength((ulong)contentLength.Value);
            }
            bool done = finished;
            while (arrived.TryDequeue(out byte[] block))
            {
                downloadedBytes += (ulong)block.Length;
                if (!Deliver(block)) { Abort(); return true; }
            }
            if (!done) return false;
            if (failure != null) { error = failure; isNetworkError = true; if (!headersApplied) responseCode = 0; }
            else downloadHandler?.Complete();
            Finish();
            return true;
        }

        bool Deliver(byte[] block)
        {
            if (downloadHandler == null) return true;
            byte[] into = (downloadHandler as DownloadHandlerScript)?.preallocated;
            if (into == null || into.Length == 0) return downloadHandler.Receive(block, block.Length);
            for (int at = 0; at < block.Length; at += into.Length)
            {
                int n = Math.Min(into.Length, block.Length - at);
                Buffer.BlockCopy(block, at, into, 0, n);
                if (!downloadHandler.Receive(into, n)) return false;
            }
            return true;
        }

        void Finish()
        {
            isDone = true;
            EngineHost.CompleteNow(operation);
        }

        public void Abort()
        {
            if (!started || isDone) return;
            aborted = true;
            cancel?.Cancel();
            error = "Request aborted";
            isNetworkError = true;
            Finish();
        }

        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
            cancel?.Dispose();
            cancel = null;
        }
    }
}
