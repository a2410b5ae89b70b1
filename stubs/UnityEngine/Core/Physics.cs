// Stand-in for the Unity engine's colliders, Rigidbody and trigger physics (no Unity here): axis-aligned world boxes, trigger messages on each fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal Rigidbody body;
        internal Bounds box;
        public Collider() { Physics.colliders.Add(this); }
        internal virtual Vector3 localCenter { get { return Vector3.zero; } }
        internal virtual Vector3 worldSize { get { return Vector3.zero; } }

        public Bounds bounds { get { return new Bounds(transform.TransformPoint(localCenter), worldSize); } }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 localCenter { get { return center; } }
        internal override Vector3 worldSize { get { var s = Vector3.Scale(size, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 localCenter { get { return center; } }
        internal override Vector3 worldSize
        {
            get
            {
                var s = transform.lossyScale;
                return Vector3.one * (2f * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))));
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, freezeRotation;
        public Rigidbody() { Physics.rigidbodies.Add(this); }
    }

    /// <summary>The trigger check run after each FixedUpdate: Enter when two boxes start to overlap, Stay while they do, Exit when they part.</summary>
    internal static class Physics
    {
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            colliders.RemoveAll(c => c.destroyed);
            rigidbodies.RemoveAll(r => r.destroyed);
            if (rigidbodies.Count == 0 && contacts.Count == 0) return;
            var owners = new Dictionary<GameObject, Rigidbody>();
            foreach (var r in rigidbodies) owners[r.gameObject] = r;
            var bodies = new List<Collider>();
            var all = new List<Collider>();
            foreach (var c in colliders)
            {
                if (!c.enabled || !c.gameObject.inScene) continue;
                c.body = null;
                for (var t = c.transform; t != null && c.body == null; t = t.parent) owners.TryGetValue(t.gameObject, out c.body);
                c.box = c.bounds;
                all.Add(c);
                if (c.body != null) bodies.Add(c);
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in bodies)
            {
                foreach (var b in all)
                {
                    if (a.body == b.body || !(a.isTrigger || b.isTrigger)) continue;
                    var d = a.box.center - b.box.center;
                    var e = a.box.extents + b.box.extents;
                    if (Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z) now.Add(Order(a, b));
                }
            }
            var previous = contacts;
            contacts = now;
            foreach (var pair in now) Notify(pair, previous.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in previous) if (!now.Contains(pair)) Notify(pair, "OnTriggerExit");
        }

        static (Collider, Collider) Order(Collider a, Collider b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

        static void Notify((Collider, Collider) pair, string message)
        {
            Deliver(pair.Item1, pair.Item2, message);
            Deliver(pair.Item2, pair.Item1, message);
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            if (!self) return;
            var targets = self.GetComponents<MonoBehaviour>().AsEnumerable();
            var rb = self.body;
            if (rb != null && rb.gameObject != self.gameObject) targets = targets.Concat(rb.GetComponents<MonoBehaviour>());
            foreach (var m in targets.ToArray()) if (m.awoken && m.gameObject.activeInHierarchy) Engine.Send(m, message, other);
        }

        internal static void Reset() { contacts.Clear(); }
    }
}
