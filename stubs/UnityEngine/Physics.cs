// Stand-in for Unity's engine (UnityEngine): plain physics. Bodies move by their velocity; sphere
// colliders that begin to overlap get OnTriggerEnter or OnCollisionEnter; rays hit spheres and boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;

        /// <summary>A force applied over one fixed step.</summary>
        public void AddForce(Vector3 force) { velocity += force / mass * 0.02f; }
        /// <summary>
        /// Sets the transform at once here, whereas Unity moves the body there during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class LayerMask
    {
        /// <summary>Layer names by number; the host names the user layers.</summary>
        public static readonly string[] names = new string[32];

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int i = Array.IndexOf(names, n); if (i >= 0) mask |= 1 << i; }
            return mask;
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.Hierarchy())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is Collider col && col.enabled) list.Add(col);
            return list;
        }

        internal static void Step()
        {
            var spheres = new List<SphereCollider>();
            foreach (GameObject go in Engine.Hierarchy())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                    {
                        // Moves by velocity alone, with no gravity or drag, unlike a Unity
                        // Rigidbody, which falls under gravity by default.
                        if (c is Rigidbody body) go.transform.position += body.velocity * Time.deltaTime;
                        else if (c is SphereCollider sphere && sphere.enabled) spheres.Add(sphere);
                    }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < spheres.Count; i++)
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider a = spheres[i], b = spheres[j];
                    if (a.gameObject == b.gameObject) continue;
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Only sphere pairs are tested, neither side needs a Rigidbody, and no Stay or
                    // Exit messages follow. Unity also reports box contacts, needs a Rigidbody on
                    // one side and sends those messages.
                    if (Vector3.Distance(pa, pb) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        var contact = new ContactPoint[] { new ContactPoint { point = (pa + pb) / 2f } };
                        Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = contact });
                        Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = contact });
                    }
                }
            touching = now;
        }

        static void Send(GameObject go, string message, object argument)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && m.awoken && !m.destroyed) Engine.Call(m, message, argument);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c is SphereCollider s ? HitSphere(ray, s) : c is BoxCollider b ? HitBox(ray, b) : -1f;
                if (d >= 0f && d <= maxDistance && d < hitInfo.distance)
                    hitInfo = new RaycastHit { distance = d, point = ray.origin + ray.direction * d, collider = c };
            }
            return hitInfo.collider != null;
        }

        static float HitSphere(Ray ray, SphereCollider s)
        {
            Vector3 o = ray.origin - s.transform.position;
            float b = o.x * ray.direction.x + o.y * ray.direction.y + o.z * ray.direction.z;
            float disc = b * b - (o.sqrMagnitude - s.radius * s.radius);
            if (disc < 0f) return -1f;
            float d = -b - (float)Math.Sqrt(disc);
            // When the origin is inside the sphere this returns the exit distance, so the ray
            // still hits it. Unity's Raycast skips colliders that contain the origin.
            return d >= 0f ? d : -b + (float)Math.Sqrt(disc);
        }

        static float HitBox(Ray ray, BoxCollider box)
        {
            // Box rotation and scale are ignored here, unlike Unity, where the box follows its
            // transform.
            Vector3 center = box.transform.position, half = box.size / 2f;
            float near = 0f, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { center.x - half.x, center.y - half.y, center.z - half.z }, hi = { center.x + half.x, center.y + half.y, center.z + half.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1f; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The live camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Hierarchy())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>Starts at world (x, camera height, y) and points straight down.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, transform.position.y, position.y), Vector3.down);
        }
    }
}
