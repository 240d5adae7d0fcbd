// Stand-in for the Unity engine: plain asset types read from files (TextAsset, Font, AudioClip); no decoding beyond headers.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes ?? Array.Empty<byte>(); }
        public string text => new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public sealed class Font : Object
    {
        /// <summary>Raised when a font's glyph texture is rebuilt; the stand-in renders nothing, so it is never raised.</summary>
        public static event Action<Font> textureRebuilt;
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;

        /// <summary>Length comes from a RIFF/WAVE header when there is one; other formats give 0.</summary>
        internal AudioClip(string name, byte[] b)
        {
            this.name = name;
            if (b == null || b.Length < 44 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return;
            channels = BitConverter.ToInt16(b, 22);
            frequency = BitConverter.ToInt32(b, 24);
            int bits = BitConverter.ToInt16(b, 34), dataSize = 0;
            for (int p = 12; p >= 12 && p + 8 <= b.Length; p += 8 + BitConverter.ToInt32(b, p + 4))
                if (Encoding.ASCII.GetString(b, p, 4) == "data") { dataSize = BitConverter.ToInt32(b, p + 4); break; }
            if (channels > 0 && bits > 0) samples = dataSize / (channels * bits / 8);
            if (frequency > 0) length = (float)samples / frequency;
        }
    }
}
