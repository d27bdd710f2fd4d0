// Stand-in for UnityEngine's Rigidbody, Collider, BoxCollider, Collision and Physics (not the engine's code):
// only what the project calls. Bodies move by their velocity each fixed step; colliders are axis-aligned
// boxes; boxes that come to overlap get OnCollisionEnter. No contacts, rotation, friction or response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private Vector3 _velocity;

        public Rigidbody() { Physics.Touch(); }

        public Vector3 velocity { get { return _velocity; } set { _velocity = value; } }

        internal void Step(float dt)
        {
            transform.position = transform.position + _velocity * dt;
        }
    }

    /// <summary>An axis-aligned box at the transform's position, its size scaled by lossyScale.</summary>
    public class Collider : Behaviour
    {
        static int _lastId;
        internal readonly int id;

        public Vector3 size = Vector3.one;

        public Collider() { Physics.Touch(); id = ++_lastId; }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.position, Vector3.Scale(size, s));
            }
        }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        /// <summary>Stand-in constructor: a collision with that collider (the other side), as physics makes them.</summary>
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider ? collider.gameObject : null; } }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        static HashSet<long> _touching = new HashSet<long>();

        static Physics() { Engine.physicsStep += Step; }

        /// <summary>Makes sure the static constructor ran, so the fixed step is hooked.</summary>
        internal static void Touch() { }

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled) list.Add(c);
            return list;
        }

        static void Step()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) if (body) body.Step(Time.fixedDeltaTime);
            var colliders = Live();
            var now = new HashSet<long>();
            var entered = new List<Collider[]>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((!ra && !rb) || (ra && ra == rb)) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
                    now.Add(key);
                    if (!_touching.Contains(key)) entered.Add(new[] { a, b });
                }
            _touching = now;
            foreach (var pair in entered)
            {
                Collider a = pair[0], b = pair[1];
                if (!Alive(a) || !Alive(b)) continue;
                a.gameObject.SendMessage("OnCollisionEnter", new Collision(b));
                if (Alive(b)) b.gameObject.SendMessage("OnCollisionEnter", new Collision(a));
            }
        }

        static bool Alive(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        /// <summary>The enabled colliders on active objects whose box reaches into the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var result = new List<Collider>();
            foreach (var c in Live())
                if (c.bounds.SqrDistance(position) <= radius * radius)
                    result.Add(c);
            return result.ToArray();
        }
    }
}
