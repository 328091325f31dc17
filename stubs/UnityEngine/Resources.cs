// Stands in for Unity's Resources, TextAsset, WWW, AssetBundle and Caching: views and text files from EngineHost.ResourcesRoot.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
        public byte[] bytes { get; internal set; } = new byte[0];
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Type[] blankable = { typeof(Texture), typeof(Sprite), typeof(AudioClip), typeof(Material), typeof(AnimationClip), typeof(Shader), typeof(Mesh), typeof(RuntimeAnimatorController), typeof(GUISkin) };
        internal static void ClearCache() { cache.Clear(); }

        // Resources paths are case-insensitive in Unity: match "<path>.<ext>" ignoring case.
        static string FindFile(string path)
        {
            string root = EngineHost.ResourcesRoot;
            string dir = Path.GetDirectoryName(path.Replace('\\', '/')) ?? "", file = Path.GetFileName(path);
            string d = Path.Combine(root, dir);
            if (!Directory.Exists(d))
            {
                d = root;
                foreach (string part in dir.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!Directory.Exists(d)) return null;
                    d = Directory.GetDirectories(d).FirstOrDefault(x => string.Equals(Path.GetFileName(x), part, StringComparison.OrdinalIgnoreCase));
                    if (d == null) return null;
                }
            }
            if (!Directory.Exists(d)) return null;
            string[] hits = Directory.GetFiles(d).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase)).ToArray();
            return hits.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file) ?? hits.FirstOrDefault();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string file = FindFile(path);
            Object asset = null;
            if (file != null && !cache.TryGetValue(file, out asset))
            {
                asset = file.EndsWith(".view", StringComparison.OrdinalIgnoreCase) ? (Object)BuildView(file) : LoadText(file);
                cache[file] = asset;
            }
            if (asset is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)asset).GetComponent(type);
            if (asset != null && type.IsInstanceOfType(asset)) return asset;
            // A missing texture, sprite, clip, material, shader, mesh, controller or skin still
            // comes back as a fresh blank instance named after the last part of the path, cached
            // per type and path, unlike Unity, which returns null for a missing asset.
            if (!type.IsAbstract && blankable.Any(b => b.IsAssignableFrom(type)))
            {
                string key = "blank:" + type.FullName + ":" + path;
                if (!cache.TryGetValue(key, out asset))
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = Path.GetFileName(path);
                    cache[key] = asset;
                }
                return asset;
            }
            return null;
        }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string d = Path.Combine(EngineHost.ResourcesRoot, path);
            if (!Directory.Exists(d)) return new Object[0];
            return Directory.GetFiles(d).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), systemTypeInstance))
                .Where(o => o != null).Distinct().ToArray();
        }
        /// <summary>
        /// Nothing is unloaded and the operation is already done on return, unlike Unity, which
        /// frees unreferenced assets in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }

        static TextAsset LoadText(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            return new TextAsset(File.ReadAllText(file)) { bytes = b, name = Path.GetFileNameWithoutExtension(file) };
        }
        // A view: lines "child/path: TypeName, TypeName"; ":" alone names the root; '#' starts a comment;
        // "-field" among the types leaves that field of the object's components unset, as a prefab may;
        // "field=value" gives that field (or property) of the object's components, or of the record that the object
        // stands for in a list, the value that the inspector would.
        static GameObject BuildView(string file)
        {
            EngineHost.templateDepth++;
            try
            {
                GameObject root = new GameObject(Path.GetFileNameWithoutExtension(file));
                List<Component> added = new List<Component>();
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    int c = line.IndexOf(':');
                    string p = c < 0 ? line : line.Substring(0, c).Trim(), types = c < 0 ? "" : line.Substring(c + 1);
                    GameObject target = root;
                    foreach (string part in p.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Transform t = target.transform.Find(part.Trim());
                        if (t == null) { t = new GameObject(part.Trim()).transform; t.SetParent(target.transform, false); t.gameObject.declared = true; }
                        target = t.gameObject;
                    }
                    foreach (string tn in types.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
                    {
                        if (tn.StartsWith("-")) { target.unset.Add(tn.Substring(1)); continue; }
                        if (tn.Contains("=")) { Serializer.SetValue(target, tn.Substring(0, tn.IndexOf('=')).Trim(), tn.Substring(tn.IndexOf('=') + 1).Trim()); continue; }
                        Type type = EngineHost.FindType(tn);
                        added.Add(type == typeof(Transform) ? target.transform : target.GetComponent(type) ?? target.AddComponent(type));
                    }
                }
                foreach (Component comp in added.Distinct()) Serializer.Fill(comp, 0);
                return root;
            }
            finally { EngineHost.templateDepth--; }
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))); } }
    }

    // Reads file:// URLs and talks HTTP only to this machine (loopback); any other host answers with an error.
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> task;
        string err;
        public string url { get; private set; }
        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u)) { err = "Invalid URL"; return; }
            if (u.IsFile) { try { task = Task.FromResult(File.ReadAllBytes(u.LocalPath)); } catch (Exception e) { err = e.Message; } return; }
            if (!u.IsLoopback) { err = "Couldn't resolve host '" + u.Host + "'"; return; }
            task = form == null ? http.GetByteArrayAsync(u)
                : http.PostAsync(u, new ByteArrayContent(form.data) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } })
                    .ContinueWith(r => { r.Result.EnsureSuccessStatusCode(); return r.Result.Content.ReadAsByteArrayAsync().Result; });
        }
        /// <summary>
        /// The version is ignored and nothing is cached, unlike Unity, which keeps the download and
        /// reuses it for the same version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public bool isDone { get { return task == null || task.IsCompleted; } }
        /// <summary>
        /// Progress jumps from 0 to 1 when the request completes, unlike Unity, which reports
        /// download progress in between.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error
        {
            get
            {
                if (err != null || task == null || !task.IsCompleted) return err;
                return task.IsFaulted ? (task.Exception.InnerException ?? task.Exception).Message : task.IsCanceled ? "Request timeout" : null;
            }
        }
        public byte[] bytes { get { return task != null && task.IsCompleted && !task.IsFaulted && !task.IsCanceled ? task.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// The downloaded bytes are never decoded: each read gives a new blank 2x2 texture named
        /// after the URL, unlike Unity, which builds the texture from the image data.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
        /// <summary>
        /// This is always null here, unlike Unity, which builds a bundle from the downloaded data.
        /// </summary>
        public AssetBundle assetBundle { get { return null; } }
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        public Object Load(string name) { return null; }
        public Object Load(string name, Type type) { return null; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }
    public static class Caching
    {
        public static bool IsVersionCached(string url, int version) { return false; }
    }
}
