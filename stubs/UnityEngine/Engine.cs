// Stand-in for Unity's engine (UnityEngine): the player loop that Unity runs. The host registers
// the scenes in build order and runs the frames; the game's scripts never call this class.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Repeat { public MonoBehaviour owner; public string method; public double next; public float rate; }

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Repeat> invokes = new List<Repeat>();
        internal static bool building;
        internal static string pendingScene;
        internal static int frame;

        public static string sceneName { get; private set; }
        public static bool quit { get; internal set; }

        public static void AddScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }
        internal static string SceneAt(int index) { return scenes[index].Key; }

        /// <summary>Marks a root object as an asset (a prefab): it and its children are never updated, only copied.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            return go;
        }

        /// <summary>The scene's live objects in hierarchy order; assets left out.</summary>
        public static List<GameObject> Hierarchy()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.asset) AddTree(go.transform, list);
            return list;
        }

        static void AddTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children) AddTree(child, list);
        }

        /// <summary>Destroys every object, builds the named scene, then wakes its active objects.</summary>
        public static void LoadScene(string name)
        {
            Action build = scenes.Find(s => s.Key == name).Value;
            foreach (GameObject go in objects) MarkDestroyed(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            sceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in Hierarchy()) if (go.transform.parent == null) AwakeTree(go);
        }

        /// <summary>Runs one frame; true when it ended in a scene load.</summary>
        public static bool Frame()
        {
            frame++;
            // Every frame advances a fixed 0.02 seconds scaled by timeScale, unlike Unity, where
            // deltaTime is the measured length of the last frame.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.now += Time.deltaTime;
            List<MonoBehaviour> scripts = Running();
            foreach (MonoBehaviour m in scripts)
                if (!m.started && Runs(m)) { m.started = true; Call(m, "Start"); }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
            // more times per frame on its own fixed step.
            foreach (MonoBehaviour m in scripts) if (Runs(m)) Call(m, "FixedUpdate");
            Physics.Step();
            foreach (MonoBehaviour m in scripts) if (Runs(m)) Call(m, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.frame < frame && Time.now >= co.resumeAt - 1e-4) Resume(co);
            }
            coroutines.RemoveAll(co => co.done);
            foreach (Repeat r in invokes.ToArray())
                if (!r.owner.destroyed && Time.now >= r.next - 1e-4)
                {
                    r.next += r.rate;
                    Call(r.owner, r.method);
                }
            invokes.RemoveAll(r => r.owner.destroyed);
            Input.EndFrame();
            // Destroyed scripts get no OnDestroy call here, unlike Unity, which sends it before
            // removing them.
            foreach (Object o in destroyQueue.ToArray())
            {
                if (o is GameObject go)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    MarkDestroyed(go);
                }
                else if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
            }
            destroyQueue.Clear();
            objects.RemoveAll(go => go.destroyed);
            string next = pendingScene;
            pendingScene = null;
            if (next != null) LoadScene(next);
            return next != null;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Hierarchy())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour m && m.awoken) list.Add(m);
            return list;
        }

        static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.active || go.asset) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m) Awake(m);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void Awake(MonoBehaviour m)
        {
            if (m.awoken) return;
            m.awoken = true;
            Call(m, "Awake");
        }

        internal static void Resume(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { co.done = true; return; }
            co.frame = frame;
            // Any yield other than WaitForSeconds, a yielded Coroutine included, resumes on the
            // next frame; Unity waits for a yielded coroutine to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        /// <summary>Calls a script's message method by name, as Unity does; an exception is logged and the game goes on.</summary>
        internal static void Call(Component target, string name, params object[] args)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
    }
}
