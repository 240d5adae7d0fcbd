// Stand-in for the Unity engine: WWW and WWWForm. WWW runs a real HTTP request through UnityWebRequest; as a
// CustomYieldInstruction, `yield return www` waits (over frames) until it is done. An HTTP error status is given in error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] value, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = "----" + Guid.NewGuid().ToString("N");
        bool binary;

        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => fields.Add((fieldName, e.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            binary = true;
            fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        { ["Content-Type"] = binary ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" };

        /// <summary>The body: name=value pairs URL-escaped and joined by &amp;, or multipart parts once binary data is added.</summary>
        public byte[] data
        {
            get
            {
                if (!binary) return Encoding.ASCII.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.name) + "=" + WWW.Escape(f.value))));
                var ms = new MemoryStream();
                void Put(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields)
                {
                    Put("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    Put(f.file == null ? "\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n" : "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n");
                    ms.Write(f.value, 0, f.value.Length);
                    Put("\r\n");
                }
                Put("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url) : this(url, UnityWebRequest.Get(url)) { }
        public WWW(string url, WWWForm form) : this(url, UnityWebRequest.Post(url, form)) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
            : this(url, new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" }), headers) { }

        WWW(string url, UnityWebRequest r, Dictionary<string, string> headers = null)
        {
            this.url = url;
            request = r;
            if (headers != null) foreach (var kv in headers) r.SetRequestHeader(kv.Key, kv.Value);
            r.SendWebRequest();
        }

        public string url { get; }
        public override bool keepWaiting => !request.isDone;
        public bool isDone => request.isDone;
        public float progress => request.downloadProgress;
        public float uploadProgress => request.uploadProgress;
        public int bytesDownloaded => (int)request.downloadedBytes;
        public string error => !request.isDone ? null : request.error
            ?? (request.responseCode >= 400 ? request.responseCode + " " + request.reason : null);
        public byte[] bytes => request.isDone ? request.downloadHandler?.data ?? new byte[0] : new byte[0];
        public string text => request.isDone ? request.downloadHandler?.text ?? "" : "";

        public Dictionary<string, string> responseHeaders
        {
            get
            {
                var h = request.GetResponseHeaders();
                if (h == null) return new Dictionary<string, string>();
                h["STATUS"] = "HTTP/1.1 " + request.responseCode + " " + request.reason;
                return h;
            }
        }

        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public AssetBundle assetBundle => AssetBundle.LoadFromMemory(bytes);

        public void Dispose() => request.Dispose();

        public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);

        /// <summary>Form-style escaping: letters, digits and -_.* stay, a space becomes +, other bytes become %xx.</summary>
        public static string EscapeURL(string s, Encoding e) => s == null ? null : Escape(e.GetBytes(s));

        internal static string Escape(byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                char c = (char)b;
                if (char.IsAsciiLetterOrDigit(c) || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static string UnEscapeURL(string s) => UnEscapeURL(s, Encoding.UTF8);
        public static string UnEscapeURL(string s, Encoding e) => s == null ? null : e.GetString(WebUtility.UrlDecodeToBytes(e.GetBytes(s), 0, e.GetByteCount(s)));
    }
}
