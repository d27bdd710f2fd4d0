// Stand-in for UnityEngine's Rigidbody, Collider, BoxCollider, Collision and Physics (not the engine's code):
// only what the project calls. Bodies move by their velocity each fixed step; colliders are axis-aligned
// boxes; boxes that come to overlap get OnCollisionEnter. No contacts, rotation, friction or response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_UseGravity;
        private Vector3 _velocity, _acceleration;

        public Rigidbody() { Physics.Touch(); }

        public Vector3 velocity { get { return _velocity; } set { _velocity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        /// <summary>False by default in the stand-in.</summary>
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = Math.Max(1e-7f, value); } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: _acceleration += force * (1f / m_Mass); break;
                case ForceMode.Acceleration: _acceleration += force; break;
                case ForceMode.Impulse: _velocity += force * (1f / m_Mass); break;
                case ForceMode.VelocityChange: _velocity += force; break;
            }
        }

        internal void Step(float dt)
        {
            var a = _acceleration;
            _acceleration = Vector3.zero;
            if (m_IsKinematic) return;
            if (m_UseGravity) a += Physics.gravity;
            _velocity += a * dt;
            transform.position = transform.position + _velocity * dt;
        }
    }

    /// <summary>An axis-aligned box at the transform's position plus center, its center and size scaled by lossyScale.</summary>
    public class Collider : Behaviour
    {
        static int _lastId;
        internal readonly int id;

        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public Collider() { Physics.Touch(); id = ++_lastId; }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.Scale(size, s));
            }
        }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        /// <summary>Stand-in constructor: a collision with that collider (the other side), as physics makes them.</summary>
        public Collision(Collider collider, Vector3 relativeVelocity = default(Vector3))
        {
            this.collider = collider;
            rigidbody = collider ? collider.attachedRigidbody : null;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; private set; }
        public Rigidbody rigidbody { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public GameObject gameObject { get { return collider ? collider.gameObject : null; } }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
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
                Vector3 va = Velocity(a), vb = Velocity(b);
                var forA = new Collision(b, vb - va);
                var forB = new Collision(a, va - vb);
                a.gameObject.SendMessage("OnCollisionEnter", forA, SendMessageOptions.DontRequireReceiver);
                if (Alive(b)) b.gameObject.SendMessage("OnCollisionEnter", forB, SendMessageOptions.DontRequireReceiver);
            }
        }

        static bool Alive(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        static Vector3 Velocity(Collider c)
        {
            var body = c.attachedRigidbody;
            return body ? body.velocity : Vector3.zero;
        }

        /// <summary>The enabled colliders on active objects (in layerMask) whose box reaches into the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            var result = new List<Collider>();
            foreach (var c in Live())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.SqrDistance(position) <= radius * radius)
                    result.Add(c);
            return result.ToArray();
        }
    }
}
