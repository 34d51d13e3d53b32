using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the client as the player joins it (its scene table, typed input) in this process, against
/// the game server stand-in started on free ports of 127.0.0.1. One per test class
/// (IClassFixture); the engine is process-wide, so these tests share the "Client" collection.
/// </summary>
public class PlayerHarness : IDisposable
{
    static bool registered;
    protected readonly Process server;
    public readonly int SocketPort;

    public PlayerHarness() : this(null) { }

    /// <summary>The server stand-in starts from the data file DATA (GAMESERVER_DATA) when given.</summary>
    protected PlayerHarness(string data)
    {
        int httpPort = FreePort();
        SocketPort = FreePort();
        string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        var psi = new ProcessStartInfo("mono", Path.Combine(root, "stubs/GameServer/bin/Debug/net48/GameServer.exe"))
            { UseShellExecute = false, RedirectStandardOutput = true };
        psi.EnvironmentVariables["GAMESERVER_HTTP_PORT"] = httpPort.ToString();
        psi.EnvironmentVariables["GAMESERVER_SOCKET_PORT"] = SocketPort.ToString();
        if (data != null) psi.EnvironmentVariables["GAMESERVER_DATA"] = data;
        server = Process.Start(psi);
        server.OutputDataReceived += (s, e) => { };
        server.BeginOutputReadLine();
        for (int i = 0; ; i++)
            try { new TcpClient("127.0.0.1", httpPort).Close(); break; }
            catch (SocketException) when (i < 100) { Thread.Sleep(100); }

        string url = "http://127.0.0.1:" + httpPort;
        Environment.SetEnvironmentVariable("EYE_SERVER_URL", url + "/api");
        Environment.SetEnvironmentVariable("EYE_ASSETBUNDLE_URL", url + "/AssetInfo.xml");
        Environment.SetEnvironmentVariable("EYE_SOCKET_SERVER", "127.0.0.1");
        Environment.SetEnvironmentVariable("EYE_TTS_URL", url + "/text2audio");
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Path.GetTempPath(), "eyegame-tests-" + httpPort));
        Application.quitHook = () => Quit = true;
        if (!registered) Scenes.Register();
        registered = true;
    }

    /// <summary>Set when the client asked to quit.</summary>
    public bool Quit;

    /// <summary>Starts the client afresh at the start page, as a new run of the player does.</summary>
    public void Start()
    {
        typeof(global).GetField("_global", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GlobalDef.isFirstLoad = true;
        typeof(PlayerPrefs).GetField("values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);  // read again from the file
        ((System.Collections.IDictionary)typeof(ClientEvent).GetField("_listeners", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ClientEvent.instance)).Clear();
        Quit = false;
        SceneManager.LoadScene("StartPageScene");
        Do("wait 0.5");
    }

    /// <summary>One line of typed input, as the player takes it (click, type, key, drag, wait).</summary>
    public void Do(string line)
    {
        if (line.StartsWith("wait "))
        {
            DateTime until = DateTime.Now.AddSeconds(double.Parse(line.Substring(5), System.Globalization.CultureInfo.InvariantCulture));
            while (DateTime.Now < until) Frame();
        }
        else
        {
            Program.Run(line);
            Frame();
        }
    }

    /// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
    public bool WaitFor(Func<bool> done, double seconds = 15)
    {
        DateTime until = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < until) Frame();
        return done();
    }

    void Frame()
    {
        // The client's game socket port is fixed at 9001; here it points at this run's server.
        if (General.InstanceGeneralClasss != null && General.InstanceGeneralClasss.PortNumberValue != SocketPort)
            typeof(General).GetField("PortNumberValue").SetValue(General.InstanceGeneralClasss, SocketPort);
        Program.Frame();
    }

    /// <summary>The active object at PATH, or null.</summary>
    public GameObject Find(string path) { return PlayerLoop.FindByPath(path); }

    /// <summary>What `show` prints for the object at PATH ("" when it is not shown).</summary>
    public string Show(string path)
    {
        GameObject go = Find(path);
        return go == null ? "" : PlayerLoop.Describe(go);
    }

    /// <summary>The text the message box shows, or null when it is hidden.</summary>
    public string Message()
    {
        GameObject box = Find("GlobalDefSceen/obj_MessageBox");
        return box == null || box.transform.localScale.x == 0f ? null : box.GetComponent<MessagePanel>()._txtMessage.text;
    }

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        try { server.Kill(); } catch (InvalidOperationException) { }
    }
}
