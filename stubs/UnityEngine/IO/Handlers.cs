// Stand-in for the Unity engine: UnityEngine.Networking download and upload handlers (data kept in memory).
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal ulong expected;
        public bool isDone { get; internal set; }
        public byte[] data => GetData();
        public string text => GetText();

        protected virtual byte[] GetData() => null;
        protected virtual string GetText() { byte[] d = GetData(); return d == null ? null : new UTF8Encoding(false).GetString(d); }
        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;
        protected virtual void ReceiveContentLengthHeader(ulong contentLength) { ReceiveContentLength((int)contentLength); }
        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual void CompleteContent() { }
        protected virtual float GetProgress() => 0f;
        /// <summary>
        /// The body is empty in this stub, while Unity's Dispose frees the handler's native memory.
        /// </summary>
        public virtual void Dispose() { }

        internal bool Receive(byte[] data, int length) => ReceiveData(data, length);
        internal void ContentLength(ulong length) { expected = length; ReceiveContentLengthHeader(length); }
        internal void Complete() { isDone = true; CompleteContent(); }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
        readonly MemoryStream buffer = new MemoryStream();
        protected override bool ReceiveData(byte[] data, int dataLength) { buffer.Write(data, 0, dataLength); return true; }
        protected override byte[] GetData() => buffer.ToArray();
        protected override float GetProgress() => isDone ? 1f : expected > 0 ? Math.Min(1f, (float)buffer.Length / expected) : 0f;
    }

    /// <summary>Handed each block as it arrives, on the main thread during a frame (into the preallocated buffer if one was given).</summary>
    public class DownloadHandlerScript : DownloadHandler
    {
        internal readonly byte[] preallocated;
        public DownloadHandlerScript() { }
        public DownloadHandlerScript(byte[] preallocatedBuffer) { preallocated = preallocatedBuffer; }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] raw;
        public byte[] data => raw;
        public string contentType { get; set; }
        public float progress { get; internal set; }
        /// <summary>
        /// The body is empty in this stub, while Unity's Dispose frees the handler's native memory.
        /// </summary>
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { raw = data; }
    }
}
