// Stand-in for UnityEngine's services: Time (real time), Input (fed by the player), PlayerPrefs (a file
// under Application.persistentDataPath), Application, Screen, Debug (the console), SystemInfo and the
// inspector attributes. Android calls do nothing (not on this platform).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double last;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Counts from the first use of Time here, not from the start of the process as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Advance()
        {
            double now = clock.Elapsed.TotalSeconds;
            deltaTime = (float)Math.Min(now - last, 1 / 3.0) * timeScale;
            last = now;
            time += deltaTime;
            frameCount++;
        }
    }

    /// <summary>
    /// Only these keys exist, numbered in this order, so their values differ from the numbers of
    /// Unity's KeyCode.
    /// </summary>
    public enum KeyCode
    {
        None, Tab, Return, Escape, UpArrow, DownArrow, RightArrow, LeftArrow, KeypadEnter,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
        JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12,
        JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Keys and axes come from the player: a key given to SimulateKey is down (and held) during the next
    // frame and up in the frame after; an axis value holds for the next frame.
    public static class Input
    {
        static HashSet<KeyCode> queued = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        static Dictionary<string, float> axesQueued = new Dictionary<string, float>(), axes = new Dictionary<string, float>();

        public static void SimulateKey(KeyCode key) { queued.Add(key); }
        public static void SimulateAxis(string axisName, float value) { axesQueued[axisName] = value; }

        internal static void BeginFrame()
        {
            up = last; down = queued; held = new HashSet<KeyCode>(queued); queued = new HashSet<KeyCode>();
            axes = axesQueued; axesQueued = new Dictionary<string, float>();
        }
        internal static void EndFrame() { last = held; held = new HashSet<KeyCode>(); down = new HashSet<KeyCode>(); up = new HashSet<KeyCode>(); axes.Clear(); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>
        /// An axis with no value set gives 0 here, where Unity throws for an axis not defined in
        /// its input settings, and the values are not smoothed.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        /// <summary>
        /// A name such as "joystick button 3" is read as a key here, while Unity's GetButton takes
        /// only buttons defined in its input settings and throws for any other name.
        /// </summary>
        public static bool GetButton(string buttonName)
        {
            KeyCode k;
            return Enum.TryParse(buttonName.Replace("joystick button ", "JoystickButton"), out k) && GetKey(k);
        }
        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static int touchCount { get { return 0; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
                b.Append(s[i] == '\\' && i + 1 < s.Length ? (s[++i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]) : s[i]);
            return b.ToString();
        }

        /// <summary>
        /// Each change is written to the file at once, whereas Unity writes on Save or when the
        /// application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void Save()
        {
            System.IO.File.WriteAllLines(File, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)), new UTF8Encoding(false));
        }
    }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public static class Application
    {
        static string dataPath;
        // Set by the player: what Quit does (the default ends the process).
        public static Action quitHook = () => Environment.Exit(0);

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath))
                        dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "eyegame");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>
        /// The address is only printed; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { quitHook(); }
        public static void LoadLevelAdditive(string name) { SceneManagement.SceneManager.LoadScene(name, SceneManagement.LoadSceneMode.Additive); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            return SceneManagement.SceneManager.LoadSceneAsync(name, SceneManagement.LoadSceneMode.Additive);
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at a fixed 1920 by 1080 rather than the real display, and SetResolution ignores
        /// its fullscreen argument.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public static class SystemInfo
    {
        static string id;
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                using (var sha = System.Security.Cryptography.SHA1.Create())
                    id = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(seed)).Select(b => b.ToString("x2")));
                return id;
            }
        }
        /// <summary>
        /// Always 0 here, unlike Unity, which reports the graphics card's identifier.
        /// </summary>
        public static int graphicsDeviceID { get { return 0; } }
    }

    public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
