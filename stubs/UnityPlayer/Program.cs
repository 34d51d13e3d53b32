// Stand-in for the Unity player: loads the first scene from the scene table (Scenes.cs), runs the
// frames, and takes typed input on standard input in place of the mouse and keyboard:
//   click PATH            click the object at PATH (e.g. StartPageMain/btn_StartMianExe)
//   type PATH TEXT        type TEXT into the input field at PATH
//   key KEYCODE           press a key for one frame (a UnityEngine.KeyCode name, e.g. Escape)
//   drag PATH DX DY       drag the object at PATH by DX, DY pixels
//   axis NAME VALUE       tilt the joystick axis NAME (e.g. X axis) to VALUE (-1..1) for one frame
//   wait SECONDS          let the game run for SECONDS
//   show                  print the active objects with their texts
//   quit                  end the player (also at the end of the input)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static readonly Queue<string> input = new Queue<string>();
    static bool ended;

    static int Main()
    {
        Application.quitHook = () => { Console.WriteLine("Application.Quit"); Environment.Exit(0); };
        Scenes.Register();
        SceneManager.LoadScene("StartPageScene");
        new Thread(ReadInput) { IsBackground = true }.Start();
        while (true)
        {
            string line = null;
            lock (input)
            {
                if (input.Count > 0) line = input.Dequeue();
                else if (ended) break;
            }
            if (line != null) Run(line.Trim());
            Frame();
        }
        Console.WriteLine("quit");
        return 0;
    }

    static void ReadInput()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
            lock (input) input.Enqueue(line);
        lock (input) ended = true;
    }

    public static void Frame()
    {
        PlayerLoop.RunFrame();
        Thread.Sleep(15);
    }

    public static void Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        string[] words = line.Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                Find(rest, PlayerLoop.Click);
                break;
            case "type":
                int space = rest.IndexOf(' ');
                string text = space < 0 ? "" : rest.Substring(space + 1);
                Find(space < 0 ? rest : rest.Substring(0, space), go => PlayerLoop.Type(go, text));
                break;
            case "key":
                KeyCode key;
                if (Enum.TryParse(rest, true, out key)) Input.SimulateKey(key);
                else Console.WriteLine("no such key: " + rest);
                break;
            case "drag":
                string[] d = rest.Split(' ');
                Find(d[0], go => PlayerLoop.Drag(go, Number(d[1]), Number(d[2])));
                break;
            case "axis":
                int last = rest.LastIndexOf(' ');
                Input.SimulateAxis(rest.Substring(0, last), Number(rest.Substring(last + 1)));
                break;
            case "wait":
                DateTime until = DateTime.Now.AddSeconds(Number(rest));
                while (DateTime.Now < until) Frame();
                break;
            case "show":
                foreach (GameObject go in PlayerLoop.ActiveObjects())
                {
                    if (Shrunk(go.transform)) continue;
                    string what = PlayerLoop.Describe(go).Replace("\n", "\\n");
                    if (what.Length > 120) what = what.Substring(0, 117) + "...";
                    Console.WriteLine(PlayerLoop.PathOf(go) + (what.Length > 0 ? ": " + what : ""));
                }
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: click PATH, type PATH TEXT, key KEYCODE, drag PATH DX DY, axis NAME VALUE, wait SECONDS, show, quit");
                break;
        }
    }

    // An object scaled to nothing (a panel hidden without its animation) is not seen.
    static bool Shrunk(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.localScale.x == 0f || t.localScale.y == 0f) return true;
        return false;
    }

    static void Find(string path, Action<GameObject> act)
    {
        GameObject go = PlayerLoop.FindByPath(path);
        if (go == null) Console.WriteLine("not found: " + path);
        else act(go);
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
