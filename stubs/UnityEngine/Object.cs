// Stand-in for UnityEngine's object model: Object (null for destroyed objects, Instantiate, Destroy),
// GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform. The message calls,
// coroutines, invokes and frames behind them are in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string _name = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }
        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return GetInstanceID(); }

        public static void Destroy(Object obj, float t = 0f) { if (obj) PlayerLoop.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g == null) return;
            if (g.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects.");
            else g.sceneHandle = SceneManager.dontDestroyHandle;
        }

        public static Object Instantiate(Object original) { return PlayerLoop.Clone(original, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return PlayerLoop.Clone(original, null, new KeyValuePair<Vector3, Quaternion>(position, rotation));
        }
        internal Object CloneFields() { return (Object)MemberwiseClone(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool selfActive = true;
        internal int sceneHandle;       // for a root: the scene it is in; 0 for an asset (prefab, placeholder)

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, SceneManager.TargetHandle()) { }
        internal GameObject(string name, int scene)
        {
            _name = name;
            sceneHandle = scene;
            comps.Add(new RectTransform { go = this });
            if (scene != 0) PlayerLoop.objects.Add(this);
        }

        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get { Transform p = transform.parent; return !destroyed && selfActive && (p != null ? p.go.activeInHierarchy : sceneHandle != 0); }
        }
        public Scene scene { get { return new Scene(transform.root.go.sceneHandle); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy) PlayerLoop.ActiveChanged(this, !was);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in PlayerLoop.objects.ToArray())
            {
                if (g.name != parts[0] || (name.StartsWith("/") && g.transform.parent != null)) continue;
                Transform t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        public T GetComponent<T>() { return comps.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return comps.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform c in transform.children.ToArray())
                if ((found = c.go.GetComponentInChildren<T>(includeInactive)) != null) return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            PlayerLoop.Added(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = PlayerLoop.FindMethod(mb.GetType(), methodName, value);
                if (m == null) continue;
                found = true;
                PlayerLoop.Call(mb, m, value);
            }
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && go.activeInHierarchy) PlayerLoop.Message(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return PlayerLoop.StartCoroutine(this, PlayerLoop.Call(this, m, value) as IEnumerator, methodName);
        }
        public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, c => c.method == methodName); }
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() { PlayerLoop.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { PlayerLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return PlayerLoop.invokes.Any(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return PlayerLoop.invokes.Any(i => i.owner == this && i.method == methodName); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 localPos, localScl = Vector3.one;
        [SerializeField] internal Quaternion localRot = Quaternion.identity;

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Does nothing for a root object, where Unity reorders the scene's list of roots.
        /// </summary>
        public void SetSiblingIndex(int index) { if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(Math.Min(index, parentT.children.Count), this); } }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == parentT) return;
            bool was = go.activeInHierarchy;
            int scene = root.go.sceneHandle;
            Vector3 pos = position, scl = lossyScale;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            else go.sceneHandle = scene;
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
            }
            if (was != go.activeInHierarchy) PlayerLoop.ActiveChanged(go, !was);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }
        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
    }

    // Every object carries a RectTransform, so UI and scene objects look alike to the scripts.
    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 size = new Vector2(100, 100), pivotV = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Anchors are ignored: anchoredPosition is the local position itself, which in Unity holds
        /// only when the anchors meet at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Vector2 pivot { get { return pivotV; } set { pivotV = value; } }
        /// <summary>
        /// Built from sizeDelta alone, which in Unity gives the rect's size only when both anchors
        /// coincide.
        /// </summary>
        public Rect rect { get { return new Rect(-pivotV.x * size.x, -pivotV.y * size.y, size.x, size.y); } }
    }
}
