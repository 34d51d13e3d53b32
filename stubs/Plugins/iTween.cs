// Stand-in for the iTween tweening script (written from its callers): each call adds an iTween
// component to the object that moves, scales, rotates, fades, punches or shakes it over "time" seconds
// after "delay", sending "onupdate" each frame and "oncomplete" at the end of each pass by name
// (SendMessage) to its target, the tweened object unless "...target" says otherwise.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only six ease types exist here; iTween has many more.
    /// </summary>
    public enum EaseType { linear, easeInBack, easeOutBack, easeInOutBack, easeInExpo, easeOutExpo }
    public enum LoopType { none, loop, pingPong }

    string kind;
    Hashtable args;
    float time = 1f, delay, elapsed;
    bool started, reverse;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop = LoopType.none;
    Vector3 from, to, amount;
    Vector3[] path;

    /// <summary>
    /// An odd trailing argument is dropped here, whereas iTween's Hash logs an error and returns
    /// null when the count is odd.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "moveto", args); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "movefrom", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scaleto", args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "scalefrom", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotateto", args); }
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, "punchrotation", args); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punchscale", args); }
    public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, "shakescale", args); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fadeto", args); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) { t.enabled = false; Destroy(t); }
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        // Only time, delay, easetype and looptype are read here; keys such as speed or
        // ignoretimescale, which iTween honours, change nothing.
        if (args.Contains("time")) t.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) t.delay = Convert.ToSingle(args["delay"]);
        if (args.Contains("easetype")) t.ease = (EaseType)args["easetype"];
        if (args.Contains("looptype")) t.loop = (LoopType)args["looptype"];
        if (t.delay <= 0) t.Begin();
    }

    // The value the tween drives, read and written as a Vector3 (alpha in x for a fade).
    Vector3 Value
    {
        get
        {
            bool local = args.Contains("islocal") && (bool)args["islocal"];
            if (kind.StartsWith("move")) return local ? transform.localPosition : transform.position;
            if (kind.Contains("scale")) return transform.localScale;
            // Rotations are eased straight across the Euler values, so going from 350 to 10
            // degrees turns back through 180, whereas iTween's RotateTo takes the shorter way
            // round.
            if (kind.Contains("rotat")) return transform.eulerAngles;
            Graphic g = GetComponent<Graphic>();
            SpriteRenderer s = GetComponent<SpriteRenderer>();
            return new Vector3(g != null ? g.color.a : s != null ? s.color.a : 1f, 0, 0);
        }
        set
        {
            bool local = args.Contains("islocal") && (bool)args["islocal"];
            if (kind.StartsWith("move")) { if (local) transform.localPosition = value; else transform.position = value; }
            else if (kind.Contains("scale")) transform.localScale = value;
            else if (kind.Contains("rotat")) transform.eulerAngles = value;
            else
            {
                // Only this object's own components are faded here, whereas iTween's FadeTo also
                // fades the children by default.
                Graphic g = GetComponent<Graphic>();
                SpriteRenderer s = GetComponent<SpriteRenderer>();
                if (g != null) g.color = new Color(g.color.r, g.color.g, g.color.b, value.x);
                if (s != null) s.color = new Color(s.color.r, s.color.g, s.color.b, value.x);
            }
        }
    }

    // The target from the arguments: a whole vector, or single axes over the current value.
    Vector3 Given(Vector3 current)
    {
        foreach (string key in new[] { "position", "scale", "rotation", "amount" })
            if (args.Contains(key)) return args[key] is Transform ? ((Transform)args[key]).position : (Vector3)args[key];
        if (args.Contains("alpha") || args.Contains("a")) return new Vector3(Convert.ToSingle(args["alpha"] ?? args["a"]), 0, 0);
        Vector3 v = current;
        if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    void Begin()
    {
        // As iTween does on start: a running tween of the same kind on the object gives way to this
        // one, unless their arguments are the same, when this one gives way.
        foreach (iTween t in gameObject.GetComponents<iTween>())
            if (t != this && t.started && t.enabled && t.kind == kind)
            {
                iTween loser = t.args.Count == args.Count && args.Keys.Cast<object>().All(k => t.args.Contains(k) && Equals(t.args[k], args[k])) ? this : t;
                loser.enabled = false;
                Destroy(loser);
                if (loser == this) return;
                break;
            }
        // No onstart message is ever sent here, unlike iTween.
        started = true;
        from = Value;
        if (kind.StartsWith("punch") || kind.StartsWith("shake")) { amount = Given(Vector3.zero); to = from; }
        else if (kind.EndsWith("from")) { to = from; from = Given(from); Value = from; }
        else to = Given(from);
        if (args.Contains("path"))
        {
            object p = args["path"];
            path = p is Vector3[] ? (Vector3[])p : ((Transform[])p).Select(t => t.position).ToArray();
        }
        if (time <= 0) { Apply(1f); Finish(); }
    }

    void Update()
    {
        if (!started)
        {
            if ((delay -= Time.deltaTime) > 0) return;
            Begin();
            if (!enabled) return;
        }
        elapsed += Time.deltaTime;
        Apply(Mathf.Clamp01(elapsed / time));
        Send("onupdate");
        if (elapsed < time) return;
        if (loop == LoopType.none) { Finish(); return; }
        Send("oncomplete");
        elapsed = 0;
        if (loop == LoopType.pingPong) reverse = !reverse;
    }

    void Apply(float p)
    {
        if (reverse) p = 1 - p;
        float e = Ease(p);
        if (kind.StartsWith("punch")) Value = from + amount * (Mathf.Sin(p * Mathf.PI * 4) * (1 - p));
        else if (kind.StartsWith("shake")) Value = p >= 1 ? from : from + Vector3.Scale(amount, new Vector3(Rand(), Rand(), Rand())) * (1 - p);
        else if (path != null) Value = PathPoint(e);
        else Value = from + (to - from) * e;
    }

    static float Rand() { return UnityEngine.Random.Range(-1f, 1f); }

    // A point on the polyline through the path nodes, by length.
    Vector3 PathPoint(float p)
    {
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
        float left = total * Mathf.Clamp01(p);
        for (int i = 1; i < path.Length; i++)
        {
            float d = Vector3.Distance(path[i - 1], path[i]);
            if (left <= d && d > 0) return path[i - 1] + (path[i] - path[i - 1]) * (left / d);
            left -= d;
        }
        return path[path.Length - 1];
    }

    float Ease(float p)
    {
        const float s = 1.70158f, s2 = s * 1.525f;
        switch (ease)
        {
            case EaseType.easeInBack: return p * p * ((s + 1) * p - s);
            case EaseType.easeOutBack: p -= 1; return p * p * ((s + 1) * p + s) + 1;
            case EaseType.easeInOutBack:
                p *= 2;
                if (p < 1) return 0.5f * p * p * ((s2 + 1) * p - s2);
                p -= 2; return 0.5f * (p * p * ((s2 + 1) * p + s2) + 2);
            case EaseType.easeInExpo: return p <= 0 ? 0 : Mathf.Pow(2, 10 * (p - 1));
            case EaseType.easeOutExpo: return p >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * p);
            default: return p;
        }
    }

    void Finish()
    {
        enabled = false;
        Destroy(this);
        Send("oncomplete");
    }

    void Send(string callback)
    {
        if (!args.Contains(callback)) return;
        GameObject target = args[callback + "target"] as GameObject ?? gameObject;
        if (target != null) target.SendMessage((string)args[callback], args[callback + "params"], SendMessageOptions.DontRequireReceiver);
    }
}
