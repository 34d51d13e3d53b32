// Stand-in for UnityEngine.SceneManagement: scenes are built by name from the table the player fills
// with SceneManager.RegisterScene; loads happen at the start of the next frame; Single mode destroys
// the objects of the other loaded scenes except those kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Tracks scenes by integer handle: positive handles are loaded scenes, -1 holds the
    /// DontDestroyOnLoad objects and 0 means none. Loads wait in pending until RunPending drains
    /// them. While a scene's build runs, building points TargetHandle at that scene so new objects
    /// land in it, and PlayerLoop.Hold and Release bracket each build.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name { get { string n; return SceneManager.loaded.TryGetValue(handle, out n) ? n : null; } }
        public bool IsValid() { return handle != 0; }
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return PlayerLoop.objects.Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray();
        }
    }

    public static class SceneManager
    {
        internal const int dontDestroyHandle = -1;
        internal static readonly Dictionary<int, string> loaded = new Dictionary<int, string> { { dontDestroyHandle, "DontDestroyOnLoad" } };
        static readonly Dictionary<string, Action> table = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, LoadOperation>> pending = new List<KeyValuePair<string, LoadOperation>>();
        static int active, next = 1, building;

        class LoadOperation : AsyncOperation
        {
            public LoadSceneMode mode;
        }

        // The player's scene table: build makes the scene's objects; it runs while the scene loads.
        public static void RegisterScene(string name, Action build) { table[name] = build; }

        public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(p => p.Value == name && p.Key > 0).Key); }

        // Where a new object goes: the scene being built, else the active scene.
        internal static int TargetHandle()
        {
            if (building != 0) return building;
            if (active == 0) loaded[active = next++] = "";
            return active;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!table.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new LoadOperation { mode = mode };
            pending.Add(new KeyValuePair<string, LoadOperation>(sceneName, op));
            return op;
        }

        internal static void RunPending()
        {
            foreach (var p in pending.ToArray())
            {
                pending.Remove(p);
                if (p.Value.mode == LoadSceneMode.Single)
                    foreach (int h in loaded.Keys.Where(k => k > 0).ToArray()) Unload(h);
                int handle = next++;
                loaded[handle] = p.Key;
                if (p.Value.mode == LoadSceneMode.Single || active == 0) active = handle;
                building = handle;
                PlayerLoop.Hold();
                try { table[p.Key](); }
                catch (Exception e) { Debug.LogException(e); }
                finally { building = 0; PlayerLoop.Release(); }
                p.Value.done = true;
            }
        }

        static void Unload(int handle)
        {
            foreach (GameObject g in new Scene(handle).GetRootGameObjects()) PlayerLoop.DestroyNow(g);
            loaded.Remove(handle);
            if (active == handle) active = loaded.Keys.FirstOrDefault(k => k > 0);
        }

        public static bool UnloadScene(string sceneName)
        {
            Scene s = GetSceneByName(sceneName);
            if (!s.IsValid()) return false;
            Unload(s.handle);
            return true;
        }
    }
}
