// Stand-in for UnityEngine's WWW/WWWForm (real HTTP on a background thread), AssetBundle, Resources
// and Caching, and AsyncOperation. There is no art: assets asked of a bundle or of Resources are blank
// placeholders of the asked type, named as asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        public virtual float progress { get { return done ? 1f : 0f; } }
    }

    public sealed class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) { fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool done;
        byte[] body = new byte[0];
        string err, bundleName;
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            ThreadPool.QueueUserWorkItem(_ => Fetch(postData, headers ?? new Dictionary<string, string>()));
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return new WWW(url) { bundleName = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) };
        }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                foreach (var h in headers)
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = h.Value;
                    else req.Headers[h.Key] = h.Value;
                if (postData != null)
                {
                    req.Method = "POST";
                    if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
                    using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                using (WebResponse res = req.GetResponse()) body = Read(res);
            }
            catch (WebException e)
            {
                HttpWebResponse res = e.Response as HttpWebResponse;
                if (res != null) { err = (int)res.StatusCode + " " + res.StatusDescription; body = Read(res); res.Close(); }
                else err = e.Status == WebExceptionStatus.Timeout ? "Timed out"
                    : e.Status == WebExceptionStatus.ConnectFailure ? "Cannot connect to destination host" : e.Message;
            }
            catch (Exception e) { err = e.Message; }
            done = true;
        }

        static byte[] Read(WebResponse res)
        {
            using (var m = new MemoryStream()) { res.GetResponseStream().CopyTo(m); return m.ToArray(); }
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? body : new byte[0]; } }
        public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }
        public AssetBundle assetBundle
        {
            get { return !done || err != null ? null : bundle ?? (bundle = new AssetBundle { name = bundleName ?? Path.GetFileName(url) }); }
        }
        public override bool keepWaiting { get { return !done; } }

        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }

    internal static class Placeholder
    {
        // A blank asset of the asked type, named after the last part of the path.
        internal static Object Make(Type type, string path)
        {
            string name = path.Split('/').Last();
            Object o;
            if (type == typeof(GameObject) || type == typeof(Object)) o = new GameObject(name, 0);
            else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name, 0).AddComponent(type);
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(2, 2);
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    public sealed class AssetBundle : Object
    {
        public bool Contains(string name) { return !destroyed; }
        // The bundles hold images: an asset asked without a type is a texture.
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Texture2D)); }
        public Object LoadAsset(string name, Type type) { return Placeholder.Make(type, name); }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public static class Resources
    {
        // The resources are prefabs, sprites and sounds: a path asked without a type is a prefab.
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static Object Load(string path, Type systemTypeInstance) { return Placeholder.Make(systemTypeInstance, path); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
    }

    public static class Caching
    {
        public static bool CleanCache() { return true; }
    }
}

namespace UnityEngine.Networking
{
    // LoadAssets names this namespace (its home in Unity) but calls nothing in it.
    public class UnityWebRequest { }
}
