// Stand-in for the Unity engine: UnityEngine.Networking download and upload handlers (data kept in memory or written to a file).
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal ulong expected;
        public bool isDone { get; internal set; }
        public string error { get; internal set; }
        public byte[] data => GetData();
        public string text => GetText();

        protected virtual byte[] GetData() => null;
        protected virtual string GetText() { byte[] d = GetData(); return d == null ? null : new UTF8Encoding(false).GetString(d); }
        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;
        protected virtual void ReceiveContentLengthHeader(ulong contentLength) { ReceiveContentLength((int)contentLength); }
        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual void CompleteContent() { }
        protected virtual float GetProgress() => 0f;
        public virtual void Dispose() { }

        internal bool Receive(byte[] data, int length) => ReceiveData(data, length);
        internal void ContentLength(ulong length) { expected = length; ReceiveContentLengthHeader(length); }
        internal void Complete() { isDone = true; CompleteContent(); }
        internal float Progress => GetProgress();
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
        readonly MemoryStream buffer = new MemoryStream();
        protected override bool ReceiveData(byte[] data, int dataLength) { buffer.Write(data, 0, dataLength); return true; }
        protected override byte[] GetData() => buffer.ToArray();
        protected override float GetProgress() => isDone ? 1f : expected > 0 ? Math.Min(1f, (float)buffer.Length / expected) : 0f;
        public static string GetContent(UnityWebRequest www) => www.downloadHandler?.text;
    }

    /// <summary>Handed each block as it arrives, on the main thread during a frame (into the preallocated buffer if one was given).</summary>
    public class DownloadHandlerScript : DownloadHandler
    {
        internal readonly byte[] preallocated;
        public DownloadHandlerScript() { }
        public DownloadHandlerScript(byte[] preallocatedBuffer) { preallocated = preallocatedBuffer; }
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        FileStream file;
        long written;
        public bool removeFileOnAbort { get; set; }
        public DownloadHandlerFile(string path) { this.path = path; Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))); file = File.Create(path); }
        protected override bool ReceiveData(byte[] data, int dataLength) { file.Write(data, 0, dataLength); written += dataLength; return true; }
        protected override void CompleteContent() { file?.Dispose(); file = null; }
        protected override float GetProgress() => isDone ? 1f : expected > 0 ? Math.Min(1f, (float)written / expected) : 0f;
        internal void Aborted() { file?.Dispose(); file = null; if (removeFileOnAbort) File.Delete(path); }
        public override void Dispose() { file?.Dispose(); file = null; }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] raw;
        public byte[] data => raw;
        public string contentType { get; set; }
        public float progress { get; internal set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { raw = data; }
    }
}
