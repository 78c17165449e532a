// Stand-in for the Unity engine: the part of the host that loads scenes and runs the frames.
// Not a Unity API; the example (the host here) drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<string> reported = new HashSet<string>();
        static bool building;
        internal static string sceneName, pendingScene;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        internal static float mouseX, mouseY;

        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }

        /// <summary>Registers the builder of a scene, as a scene in Unity's build settings.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        internal static bool HasScene(string name) => scenes.ContainsKey(name);

        /// <summary>Starts a run: no input held, frame 0, then loads the scene.</summary>
        public static void Start(string scene)
        {
            held.Clear();
            previous.Clear();
            frameCount = 0;
            quitRequested = false;
            pendingScene = null;
            Load(scene);
        }

        static void Load(string name)
        {
            foreach (var g in objects) Mark(g);
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            sceneName = name;
            building = true;
            scenes[name]();
            building = false;
            foreach (var b in behaviours.ToList())
                if (b.gameObject.activeInHierarchy) Wake(b);
        }

        /// <summary>Takes an object and its children out of the scene: a prefab, for Instantiate only.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (var g in prefab.Tree(false))
            {
                g.inScene = false;
                objects.Remove(g);
                behaviours.RemoveAll(b => b.gameObject == g);
            }
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        /// <summary>One frame: input, Start, physics, Update, LateUpdate, Destroy, then a scene load.</summary>
        public static void Frame(IEnumerable<KeyCode> keys = null, float mouseDeltaX = 0, float mouseDeltaY = 0)
        {
            previous = held;
            held = new HashSet<KeyCode>(keys ?? Enumerable.Empty<KeyCode>());
            mouseX = mouseDeltaX;
            mouseY = mouseDeltaY;
            frameCount++;
            foreach (var b in behaviours.ToList())
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Physics advances once per frame by the frame's delta. Unity instead runs its fixed
            // step zero or more times per frame at a set interval.
            Physics.Step(Time.deltaTime);
            foreach (var name in new[] { "Update", "LateUpdate" })
                foreach (var b in behaviours.ToList())
                    if (b.started && Live(b)) Call(b, name);
            foreach (var o in destroyQueue.ToList()) Remove(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                Load(next);
            }
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
        }

        static void Remove(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var x in g.Tree(false).ToList())
                {
                    Mark(x);
                    objects.Remove(x);
                    behaviours.RemoveAll(b => b.gameObject == x);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) behaviours.Remove(b);
            }
        }

        /// <summary>Calls a message such as Update by name, as Unity does; an exception is logged once and the frame goes on.</summary>
        public static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                string what = b.GetType().Name + "." + name + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message;
                // Each distinct error text is printed only once per run, whereas Unity logs every
                // exception.
                if (reported.Add(what)) Console.WriteLine(what);
            }
        }

        internal static void Send(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && g.inScene) Call(b, message, arg);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void WakeTree(GameObject g)
        {
            if (building || !g.inScene) return;
            foreach (var b in g.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour b) || !c.gameObject.inScene) return;
            behaviours.Add(b);
            if (!building && b.gameObject.activeInHierarchy) Wake(b);
        }

        /// <summary>Like Unity's serializer, fills a script's serialized lists and arrays so they are never null.</summary>
        internal static void InitSerialized(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        /// <summary>Copies an object with its children and components; fields that pointed inside the original point inside the copy.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copies = new List<Component>();
            GameObject root = CloneTree(original, parent, map, copies);
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var c in copies)
            {
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                c.Cloned();
            }
            foreach (var c in copies) Added(c);
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            g.transform.SetParent(parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // shares lists and arrays with the original. Unity's Instantiate copies only
                // serialized fields and gives the copy lists of its own.
                var copy = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                copy.gameObject = g;
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                g.components.Add(copy);
                map[c] = copy;
                copies.Add(copy);
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, g.transform, map, copies);
            return g;
        }
    }
}
