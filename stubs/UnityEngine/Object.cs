// Stand-in for Unity's engine (UnityEngine): objects, components and the copying of prefabs.
// It keeps state and runs the game's scripts; it draws nothing and plays no sound.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { if (obj != null) Engine.destroyQueue.Add(obj); }

        public static Object Instantiate(Object original) { return Copy(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy(original, position, rotation); }

        /// <summary>Copies the original's whole object tree; references inside the copy point at the copy.</summary>
        static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (object made in map.Values)
                if (made is Component c && !(c is Transform)) RemapFields(c, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!Engine.building) Engine.AwakeTree(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            Transform from = source.transform, to = copy.transform;
            if (from is RectTransform) { to = copy.transform = new RectTransform(); to.go = copy; copy.components[0] = to; }
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (parent != null) { to.parentTransform = parent; parent.children.Add(to); }
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private ones included, and the copy shares
                // non-Object references such as lists with the original. Unity's Instantiate
                // copies only serialized fields and gives each copy its own lists.
                var made = (Component)c.MemberwiseClone();
                made.go = copy;
                if (made is MonoBehaviour m) { m.awoken = false; m.started = false; }
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in from.children) CopyTree(child.gameObject, to, map);
            return copy;
        }

        static void RemapFields(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    // Only direct fields, events and arrays are remapped, so a List of objects in
                    // the copied tree still points at the originals; Unity remaps references
                    // inside serialized lists too.
                    if (value is Object o && map.TryGetValue(o, out object mapped)) f.SetValue(c, mapped);
                    else if (value is UnityEventBase e) f.SetValue(c, e.CopyFor(map));
                    else if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) != null && map.TryGetValue(copy.GetValue(i), out object item)) copy.SetValue(item, i);
                        f.SetValue(c, copy);
                    }
                }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity's enabled
        /// property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.Resume(co);
            if (!co.done) Engine.coroutines.Add(co);
            return co;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
