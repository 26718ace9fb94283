// Stand-in for the Unity engine (not Unity's code): objects, components, messages, coroutines and the
// frame, written from what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// In this stub, Equals is plain reference equality, so a destroyed object doesn't Equals
        /// null, unlike Unity, whose Equals treats a destroyed object as null.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original, original.transform.position, original.transform.rotation);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
        /// <summary>
        /// This stub casts to GameObject, so destroying a component throws InvalidCastException,
        /// unlike Unity, which removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Engine.now + t));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool prefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            prefab = Engine.makingPrefab;
            if (!prefab) Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.p == null || transform.p.gameObject.activeInHierarchy);
        internal bool live => !prefab && !destroyed && !Engine.loading;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// This stub also returns components on inactive children, unlike Unity's
        /// GetComponentInChildren, which by default skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() => Engine.Tree(this).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        /// <summary>
        /// This stub matches only the exact name, unlike Unity's Find, which also accepts a
        /// '/'-separated path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            // Like Unity's serializer, a serialized list or array of a script is never null.
            foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
                }
            }
            if (c is Behaviour b && live && activeInHierarchy) Engine.Wake(b);
            return c;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            if (!value && live)
            {
                foreach (var b in Engine.Behaviours(this)) if (b.isActiveAndEnabled && b.awoken) Engine.Send(b, "OnDisable");
            }
            activeSelf = value;
            if (value && live) Engine.Wake(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform p;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get => p; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 position
        {
            // Transforms in this stub have no scale, so a child's position is parent position plus
            // rotated local offset, unlike Unity, which also applies the parent's scale.
            get => p == null ? localPosition : p.position + p.rotation * localPosition;
            set => localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
        }

        public Quaternion rotation
        {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        // The world pose stays as it was.
        public void SetParent(Transform parent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            p?.children.Remove(this);
            p = parent;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : rotation * translation;
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, started;

        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Start(this, Repeat(methodName, time, repeatRate), methodName);
        public void CancelInvoke(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.invoke == methodName);

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 s in this stub, unlike Unity, where deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => (float)Engine.now;
    }

    class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal string invoke;
        double wake;
        int frame;

        // Runs to the next yield; false once the routine has ended.
        internal bool Next()
        {
            bool more = false;
            Engine.Guard(() => more = body.MoveNext());
            frame = Engine.frame;
            wake = more && body.Current is WaitForSeconds w ? Engine.now + w.seconds : 0;
            return more;
        }

        internal bool Ready => frame < Engine.frame && Engine.now >= wake - 1e-6 && (!(body.Current is WaitUntil u) || u.predicate());
    }

    /// <summary>
    /// The host's side of the stand-in: scenes, prefabs and frames.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject obj, double time)> destroys = new List<(GameObject, double)>();
        internal static List<Routine> routines = new List<Routine>();
        internal static string pendingScene;
        internal static bool loading, makingPrefab;
        internal static double now;
        public static int frame;

        /// <summary>Makes a prefab: it and its children stay out of the scene.</summary>
        public static GameObject Prefab(Func<GameObject> make)
        {
            makingPrefab = true;
            try { return make(); } finally { makingPrefab = false; }
        }

        /// <summary>Sets a field as a scene file does, private ones too.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Step();
        }

        /// <summary>Destroys every object of the current scene and makes the one registered under the name.</summary>
        public static void Load(string scene)
        {
            while (objects.Count > 0) Kill(Root(objects[0]));
            destroys.Clear();
            routines.Clear();
            Physics.Clear();
            loading = true;
            try { scenes[scene](); } finally { loading = false; }
            foreach (var o in objects.Where(o => o.transform.p == null).ToList()) Wake(o);
        }

        public static void Step()
        {
            frame++;
            now += Time.deltaTime;
            foreach (var b in Live()) if (!b.started && b.isActiveAndEnabled)
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics.Step();
            foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (var r in routines.ToList()) if (routines.Contains(r) && (r.owner.destroyed || r.Ready && !r.Next())) routines.Remove(r);
            foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            foreach (var d in destroys.Where(d => d.time <= now + 1e-6).ToList())
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        static List<Behaviour> Live() => objects.SelectMany(o => o.components.OfType<Behaviour>()).ToList();
        static GameObject Root(GameObject o) => o.transform.p == null ? o : Root(o.transform.p.gameObject);
        internal static IEnumerable<GameObject> Tree(GameObject o) => new[] { o }.Concat(o.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        internal static List<Behaviour> Behaviours(GameObject o) => Tree(o).SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        internal static void Start(MonoBehaviour owner, IEnumerator body, string invoke)
        {
            var r = new Routine { owner = owner, body = body, invoke = invoke };
            if (r.Next()) routines.Add(r);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled) Send(b, "OnEnable");
        }

        internal static void Wake(GameObject o)
        {
            foreach (var b in Behaviours(o)) if (b.gameObject.activeInHierarchy && !b.destroyed) Wake(b);
        }

        // OnDisable, then OnDestroy, on the object and its children; then they count as null.
        static void Kill(GameObject o)
        {
            if (o.destroyed) return;
            var all = Behaviours(o);
            foreach (var b in all) if (b.isActiveAndEnabled && b.awoken) Send(b, "OnDisable");
            foreach (var b in all) if (b.awoken) Send(b, "OnDestroy");
            foreach (var g in Tree(o).ToList())
            {
                g.destroyed = true;
                objects.Remove(g);
                foreach (var c in g.components) c.destroyed = true;
            }
            o.transform.p?.children.Remove(o.transform);
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            foreach (var g in Tree(original))
            {
                map[g] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                foreach (var c in g.components) map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
            }
            foreach (var (from, to) in map.ToList())
            {
                for (var t = from.GetType(); t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(to, Copy(f.GetValue(from), map));
                    }
                }
                if (to is GameObject g)
                {
                    g.prefab = false;
                    objects.Add(g);
                }
                if (to is Behaviour b) b.awoken = b.started = false;
            }
            var root = (GameObject)map[original];
            root.name += "(Clone)";
            root.transform.p = null;
            root.transform.position = position;
            root.transform.rotation = rotation;
            Wake(root);
            return root;
        }

        // References into the copied hierarchy point at the copies; lists and arrays are copied.
        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            if (value is Array a)
            {
                var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                return array;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) l.Add(Copy(item, map));
                return l;
            }
            return value;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a script's message by name, public or private; an exception is printed and the frame goes on.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var m)) methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : args));
        }

        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var x = e is TargetInvocationException t ? t.InnerException : e;
                Console.WriteLine(x.GetType().Name + ": " + x.Message + " " + x.StackTrace?.Split('\n')[0].Trim());
            }
        }
    }
}
