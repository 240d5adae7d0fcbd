// Stand-in for the Unity engine: AssetBundle. A bundle is a plain zip archive whose entries are asset files in the formats
// of AssetFiles.cs; an asset is found by entry path, or by name with or without folder and extension, case-insensitive.
// The bundle's name is the archive comment when there is one, else the file name. Example: (cd dir && zip -r ../ui.bundle .)
//   ui.bundle
//     assets/ui/dialog.prefab      LoadAsset<GameObject>("dialog") or LoadAsset("assets/ui/dialog.prefab")
//     assets/ui/title.png          LoadAsset<Sprite>("title") / LoadAsset<Texture2D>("Title.png")
//     assets/data/text_mast.json   LoadAsset<TextAsset>("text_mast") or LoadAsset<text_mast_VOs>("text_mast")
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle bundle;
        public AssetBundle assetBundle => bundle;
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();
        string identity;
        bool loaded;

        AssetBundle() { }
        static AssetBundle() { EngineHost.Resetting += () => UnloadAllAssetBundles(false); }

        /// <summary>
        /// The crc argument is ignored in this stub, unlike Unity, which checks the bundle's CRC
        /// when crc is non-zero and fails the load on a mismatch.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            byte[] b = File.ReadAllBytes(path);
            return Open(offset == 0 ? b : b.Skip((int)offset).ToArray(), Path.GetFileName(path), path);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => LoadFromFileAsync(path, 0, 0);
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset) => Created(LoadFromFile(path, crc, offset));

        static AssetBundleCreateRequest Created(AssetBundle b)
        {
            var r = new AssetBundleCreateRequest { bundle = b };
            EngineHost.CompleteNextFrame(r);
            return r;
        }

        /// <summary>Reads the archive; null (and an error log) when it is not a zip or the same bundle is already loaded.</summary>
        internal static AssetBundle Open(byte[] data, string fileName, string where)
        {
            if (data == null) throw new ArgumentNullException("binary");
            var b = new AssetBundle();
            try
            {
                using var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
                foreach (var e in zip.Entries.Where(e => e.Name.Length > 0))
                {
                    using var s = e.Open();
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    b.entries[e.FullName.Replace('\\', '/')] = ms.ToArray();
                }
                b.name = string.IsNullOrEmpty(zip.Comment) ? fileName : zip.Comment;
            }
            catch (InvalidDataException) { Debug.LogError("Unable to read header from archive file: " + where); return null; }
            b.identity = Convert.ToHexString(SHA1.HashData(data));
            // A bundle counts as already loaded when its archive bytes hash the same as a loaded
            // one's, so two files with identical contents clash here even when their paths differ.
            if (loadedBundles.Any(x => x.identity == b.identity))
            {
                Debug.LogError("The AssetBundle '" + where + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            b.loaded = true;
            loadedBundles.Add(b);
            return b;
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (var b in loadedBundles.ToArray()) b.Unload(unloadAllObjects);
        }

        IEnumerable<string> Match(string name)
        {
            if (string.IsNullOrEmpty(name)) return Enumerable.Empty<string>();
            name = name.Replace('\\', '/');
            if (entries.ContainsKey(name)) return new[] { entries.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)) };
            bool Eq(string a) => string.Equals(a, name, StringComparison.OrdinalIgnoreCase);
            return entries.Keys.Where(k => Eq(Path.ChangeExtension(k, null)) || Eq(Path.GetFileName(k)) || Eq(Path.GetFileNameWithoutExtension(k)))
                .OrderBy(k => k, StringComparer.Ordinal);
        }

        Object Asset(string entry, Type type)
        {
            if (assets.TryGetValue((entry, type), out Object o) && o != null) return o;
            o = AssetFiles.Make(Path.GetFileNameWithoutExtension(entry), Path.GetExtension(entry), entries[entry], type);
            if (o != null) assets[(entry, type)] = o;
            return o;
        }

        void CheckLoaded() { if (!loaded) throw new InvalidOperationException("This AssetBundle has been unloaded."); }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            if (name == null) throw new NullReferenceException("The input asset name cannot be null.");
            if (type == null) throw new NullReferenceException("The input type cannot be null.");
            CheckLoaded();
            return Match(name).Select(e => Asset(e, type)).FirstOrDefault(o => o != null);
        }

        /// <summary>Frees the bundle; with unloadAllLoadedObjects the assets made from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (!loaded) return;
            loaded = false;
            loadedBundles.Remove(this);
            if (unloadAllLoadedObjects) foreach (var o in assets.Values) if (o != null) DestroyImmediate(o, true);
            assets.Clear();
            entries.Clear();
        }
    }
}
