// Stand-in for the Unity engine's player loop: the message calls to MonoBehaviours, coroutines and
// their yield instructions, Invoke, 2D collisions, destruction, and the frame order.
//
// API for the player (stubs/UnityPlayer) that drives it:
//   SceneManager.RegisterScene(string name, Action build)  the scene table: build creates the scene's
//       objects (new GameObject, AddComponent, fields); Awake/OnEnable run once the build is done.
//   SceneManager.LoadScene(name)                     loads a scene on the next frame (first scene).
//   PlayerLoop.RunFrame()                            runs one frame: time, scene loads, Start,
//       collisions, Update, coroutines, invokes, LateUpdate, end of frame, destruction, input reset.
//   Input.SimulateKey(KeyCode) / Input.SimulateAxis(string, float)   typed input for the next frame.
//   PlayerLoop.ActiveObjects()                       active objects in hierarchy order (for `show`).
//   PlayerLoop.PathOf(GameObject) / PlayerLoop.FindByPath(string path, bool includeInactive = false)
//       path "Root/Child/Grandchild" among the loaded scenes' objects (for `click PATH` and the like).
//   PlayerLoop.Click(GameObject) / PlayerLoop.Drag(GameObject, float dx, float dy) /
//   PlayerLoop.Type(GameObject, string)              pointer and keyboard events as the EventSystem
//       sends them (down/up/click, begin/drag/end, InputField text with its events).
//   PlayerLoop.Describe(GameObject)                  the texts/state shown for an object.
//   Application.quitHook                             called by Application.Quit (default: exit).
//   Animator.Events[state] = method                  the animation event a state's clip calls at its end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<string> touching = new HashSet<string>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static int holding;

        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        /// <summary>
        /// FixedUpdate is never sent, and collisions are checked once per frame just before Update
        /// rather than in fixed physics steps as in Unity.
        /// </summary>
        public static void RunFrame()
        {
            Time.Advance();
            Input.BeginFrame();
            SceneManager.RunPending();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    IEnumerator r = Message(mb, "Start") as IEnumerator;
                    if (r != null) StartCoroutine(mb, r, null);
                }
            Collisions();
            Each("Update");
            Resume(false);
            foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, 0.001f);
                MethodInfo m = i.owner.destroyed ? null : FindMethod(i.owner.GetType(), i.method, null, false);
                if (m != null) Call(i.owner, m, null);
                else if (!i.owner.destroyed) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            Each("LateUpdate");
            Resume(true);
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToArray()) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Message(mb, message);
        }

        // ---- message calls ----

        // The most derived declaration of a message wins, private ones and those of base classes included.
        internal static MethodInfo FindMessage(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (messages.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name);
            return messages[key] = m;
        }

        // A method called by name (Invoke, SendMessage, StartCoroutine(string)), found the same way.
        internal static MethodInfo FindMethod(Type type, string name, object value, bool withArgument = true)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == name).ToArray();
                MethodInfo m = ms.FirstOrDefault(x => withArgument && x.GetParameters().Length == 1
                        && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m != null) return m;
            }
            return null;
        }

        internal static object Message(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMessage(mb.GetType(), name);
            return m == null ? null : Call(mb, m, arg);
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // ---- life cycle ----

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.go.scene.handle == 0) return;
            behaviours.Add(mb);
            if (c.go.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken && holding > 0) return;      // woken by Release
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
                if (mb.on && mb.go.activeInHierarchy && !mb.destroyed) Message(mb, "OnEnable");
            }
            else if (mb.on) Message(mb, "OnEnable");
        }

        // Scene builds hold Awake back until every object of the scene is made.
        internal static void Hold() { holding++; }
        internal static void Release()
        {
            if (--holding > 0) return;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.awoken && mb.go.activeInHierarchy) Activate(mb);
        }

        internal static void ActiveChanged(GameObject g, bool active)
        {
            foreach (MonoBehaviour mb in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                if (g.scene.handle == 0 || !behaviours.Contains(mb)) continue;
                if (active) Activate(mb);
                else if (mb.awoken)
                {
                    if (mb.on) Message(mb, "OnDisable");
                    StopCoroutines(mb, c => true);
                }
            }
            foreach (Transform t in g.transform.children.ToArray())
                if (t.go.selfActive) ActiveChanged(t.go, active);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject g = obj as GameObject;
            if (g != null)
            {
                foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.go);
                foreach (Component c in g.comps.ToArray().Skip(1)) DestroyNow(c);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                objects.Remove(g);
                g.transform.destroyed = g.destroyed = true;
                return;
            }
            MonoBehaviour mb = obj as MonoBehaviour;
            if (mb != null && mb.awoken)
            {
                if (mb.on && mb.go.activeInHierarchy) Message(mb, "OnDisable");
                Message(mb, "OnDestroy");
            }
            if (mb != null)
            {
                StopCoroutines(mb, c => true);
                invokes.RemoveAll(i => i.owner == mb);
                behaviours.Remove(mb);
            }
            Component comp = obj as Component;
            if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (comp != null) comp.go.comps.Remove(comp);
            obj.destroyed = true;
        }

        // Instantiate: copies the object tree with the fields Unity would serialize, references inside
        // the tree pointing at the copies; Awake/OnEnable run on the copy once it is complete.
        internal static Object Clone(Object original, Transform parent, KeyValuePair<Vector3, Quaternion>? place)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            // An object that is neither a GameObject nor a Component is copied one level deep, so
            // a copied Material shares its float and texture dictionaries with the original, where
            // Unity gives the copy its own.
            if (src == null) { Object o = original.CloneFields(); o._name = original.name + "(Clone)"; return o; }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, map);
            foreach (var p in map.Where(p => p.Key is Component).ToArray()) CopyFields(p.Key, p.Value, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (place.HasValue) { copy.transform.position = place.Value.Key; copy.transform.rotation = place.Value.Value; }
            foreach (var p in map.Where(p => p.Key is Component).ToArray()) Added((Component)p.Value);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, SceneManager.TargetHandle());
            g.selfActive = src.selfActive;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.comps.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (Transform t in src.transform.children)
            {
                Transform n = CloneTree(t.go, map).transform;
                n.parentT = g.transform;
                g.transform.children.Add(n);
            }
            return g;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || typeof(Delegate).IsAssignableFrom(ft)
                        || ft.IsInterface || ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>))) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        /// <summary>
        /// Values other than engine objects, UnityEvents, and arrays or Lists of engine objects are
        /// assigned as they are, so other arrays, Lists and class instances end up shared by the
        /// original and the copy, where Unity's copy gets its own.
        /// </summary>
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object n;
            if (o != null) return map.TryGetValue(o, out n) ? n : o;
            // Gives the copy a new empty event, whereas Unity carries the persistent listeners
            // over.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType());
            Array a = v as Array;
            if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
                return c;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                IList c = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) c.Add(Remap(x, map));
                return c;
            }
            return v;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, root = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; while (co.stack.Count > 1) co.stack.Pop(); }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                object w = co.wait;
                bool ready = w is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && co.frame < Time.frameCount && (w is WaitForSeconds ? Time.time >= co.until
                        : w is Coroutine ? ((Coroutine)w).done : w is AsyncOperation ? ((AsyncOperation)w).isDone : true);
                if (ready && !co.done) Step(co);
            }
        }

        // ---- 2D collisions: a plain overlap check between enabled BoxCollider2Ds of active objects ----

        static void Collisions()
        {
            // Unlike Unity, no Rigidbody2D is needed and rotation is ignored, and only
            // OnCollisionEnter2D is sent, on the first frame of an overlap, never a Stay or Exit
            // message.
            BoxCollider2D[] all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider2D>()).Where(c => c.enabled).ToArray();
            var now = new HashSet<string>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    if (all[i].go == all[j].go || !BoxCollider2D.Overlap(all[i], all[j])) continue;
                    string key = all[i].GetInstanceID() + ":" + all[j].GetInstanceID();
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    Collide(all[i], all[j]);
                    Collide(all[j], all[i]);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Collide(Collider2D self, Collider2D other)
        {
            if (!self.go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in self.go.GetComponents<MonoBehaviour>())
                if (mb.awoken) Message(mb, "OnCollisionEnter2D", new Collision2D { collider = other, otherCollider = self });
        }

        // ---- what the player uses to look at and drive the scene ----

        public static IEnumerable<GameObject> ActiveObjects()
        {
            return objects.Where(g => g.transform.parent == null && g.activeInHierarchy).SelectMany(Tree).Where(g => g.activeInHierarchy);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.ToArray().SelectMany(t => Tree(t.go)));
        }

        public static string PathOf(GameObject g)
        {
            return g.transform.parent == null ? g.name : PathOf(g.transform.parent.go) + "/" + g.name;
        }

        public static GameObject FindByPath(string path, bool includeInactive = false)
        {
            return objects.Where(g => g.transform.parent == null).SelectMany(Tree)
                .FirstOrDefault(g => PathOf(g) == path.Trim('/') && (includeInactive || g.activeInHierarchy));
        }

        public static string Describe(GameObject g)
        {
            var parts = new List<string>();
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c is Text) parts.Add("text \"" + ((Text)c).text + "\"");
                else if (c is InputField) parts.Add("input \"" + ((InputField)c).text + "\"");
                else if (c is Toggle) parts.Add("toggle " + (((Toggle)c).isOn ? "on" : "off"));
                else if (c is Slider) parts.Add("slider " + ((Slider)c).value);
                else if (c is Selectable && (!((Selectable)c).interactable || !((Selectable)c).enabled)) parts.Add("disabled");
                else if (c is Image && ((Image)c).sprite != null) parts.Add("image " + ((Image)c).sprite.name);
                else if (c is Animator && ((Animator)c).state != null) parts.Add("animation " + ((Animator)c).state);
                if (c is Button) parts.Add("button");
                if (c is Image && ((Image)c).fillAmount < 1f) parts.Add("fill " + ((Image)c).fillAmount.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
            }
            return string.Join(", ", parts);
        }

        // The event goes to the first handler on the object or up its parents; an exception is logged.
        static void Send<T>(GameObject g, Action<T> call) where T : class
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                T h = t.go.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled).OfType<T>().FirstOrDefault();
                if (h == null) continue;
                try { call(h); } catch (Exception e) { Debug.LogException(e); }
                return;
            }
        }

        static PointerEventData Pointer(GameObject g)
        {
            Camera cam = Camera.main;
            Vector3 p = cam != null ? cam.WorldToScreenPoint(g.transform.position) : g.transform.position;
            Input.mousePosition = p;
            return new PointerEventData(EventSystem.current) { position = p };
        }

        /// <summary>
        /// The events go straight to g with no raycast, so an object lying over g does not block
        /// them as it would in Unity, and enter and exit both come within the one click.
        /// </summary>
        public static void Click(GameObject g)
        {
            PointerEventData e = Pointer(g);
            Send<IPointerEnterHandler>(g, h => h.OnPointerEnter(e));
            Send<IPointerDownHandler>(g, h => h.OnPointerDown(e));
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(g);
            Send<IPointerUpHandler>(g, h => h.OnPointerUp(e));
            Send<IPointerClickHandler>(g, h => h.OnPointerClick(e));
            Send<IPointerExitHandler>(g, h => h.OnPointerExit(e));
        }

        /// <summary>
        /// Begin, one drag of (dx, dy) and end always come in a single call, whereas Unity starts a
        /// drag only after the pointer has moved past the EventSystem's drag threshold.
        /// </summary>
        public static void Drag(GameObject g, float dx, float dy)
        {
            PointerEventData e = Pointer(g);
            Send<IPointerDownHandler>(g, h => h.OnPointerDown(e));
            Send<IBeginDragHandler>(g, h => h.OnBeginDrag(e));
            e.delta = new Vector2(dx, dy);
            e.position += e.delta;
            Input.mousePosition = e.position;
            Send<IDragHandler>(g, h => h.OnDrag(e));
            Send<IEndDragHandler>(g, h => h.OnEndDrag(e));
            Send<IPointerUpHandler>(g, h => h.OnPointerUp(e));
        }

        /// <summary>
        /// Sets the whole text in one assignment and then calls onEndEdit itself, with none of the
        /// key presses that come in between when a user types into Unity's field.
        /// </summary>
        public static void Type(GameObject g, string text)
        {
            InputField f = g.GetComponent<InputField>();
            if (f == null || !f.isActiveAndEnabled || !f.interactable) { Debug.LogWarning("no input field at " + PathOf(g)); return; }
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(g);
            try { f.text = text; f.onEndEdit.Invoke(f.text); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
