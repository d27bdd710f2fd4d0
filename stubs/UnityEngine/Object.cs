// Stand-in for UnityEngine.Object, GameObject and Component (not the engine's code): objects,
// components, activation and messages, Instantiate as a deep copy of serialized fields, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags { get; set; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            var component = original as Component;
            var go = component != null ? component.gameObject : original as GameObject;
            // Clone.Value passes any Object through unchanged, so here a ScriptableObject or other
            // non-scene Object comes back as the same instance; Unity returns a new copy with its
            // serialized fields copied.
            if (go == null) return Clone.Value(original, new Dictionary<object, object>()) as Object;
            var map = new Dictionary<object, object>();
            var copy = Clone.Hierarchy(go, map);
            copy.name = go.name + "(Clone)";
            Engine.Activate(copy);
            return component != null ? (Object)map[component] : copy;
        }

        public static void Destroy(Object obj) { if (obj) Engine.QueueDestroy(obj); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.Objects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t && c) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var go in Engine.Objects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t && c) result.Add(t);
            return result.ToArray();
        }
    }

    /// <summary>
    /// Only DontSave is defined here; Unity's HideFlags is a flags enum that also has None,
    /// HideInHierarchy and other members, of which DontSave is a combination.
    /// </summary>
    public enum HideFlags { DontSave = 52 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            Engine.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && c) return c;
            return null;
        }
        public T GetComponentInChildren<T>()
        {
            var l = new List<T>(); Collect(l, false);
            return l.Count > 0 ? l[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>(); Collect(l, includeInactive); return l.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default(T);
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components)
                if (c is T t && c) list.Add(t);
            foreach (var child in _transform.children.ToArray())
                child.gameObject.Collect(list, includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && c) Engine.Call(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;
        internal bool awoken, started, enabledCalled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!go || !go.activeInHierarchy || !awoken) return;
                if (value) Engine.Enable(this); else Engine.Disable(this);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && go && go.activeInHierarchy; } }

        /// <summary>What the engine itself does for this component when it is enabled (animators restart).</summary>
        internal protected virtual void EngineEnable() { }

        /// <summary>What the engine itself does for this component each frame (animators, tweens).</summary>
        internal protected virtual void EngineUpdate(float deltaTime) { }
    }

    /// <summary>Copies a hierarchy as Instantiate does: serialized fields only, references inside the copy mapped into it.</summary>
    internal static class Clone
    {
        internal static GameObject Hierarchy(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            var copy = CopyObjects(source, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            var t = source.transform;
            copy.transform.localPosition = t.position;
            copy.transform.localRotation = t.rotation;
            copy.transform.localScale = t.localScale;
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy;
            using (Engine.Quiet())
            {
                copy = new GameObject(source.name);
            }
            copy.layer = source.layer;
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (var child in source.transform.children)
            {
                var cc = CopyObjects(child.gameObject, map, pairs);
                cc.transform.SetParent(copy.transform, false);
                cc.transform.localPosition = child.localPosition;
                cc.transform.localRotation = child.localRotation;
                cc.transform.localScale = child.localScale;
            }
            return copy;
        }

        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (var type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(target, Value(f.GetValue(source), map));
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return Serializable(f.FieldType);
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays and lists of arrays or lists pass here, for example int[][] or
            // List<List<int>>; Unity does not serialize such nested collections.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // Any struct counts as serialized here; Unity serializes its own built-in structs such
            // as Vector3, but a custom struct only when it is marked [Serializable].
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            var t = v.GetType();
            if (v is Object || t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(Value(a.GetValue(i), map), i);
                return arr;
            }
            if (v is IList list && t.IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var item in list) l.Add(Value(item, map));
                return l;
            }
            if (!Serializable(t)) return v;
            var copy = t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // The map makes two fields that point at the same plain object point at one shared
            // copy; Unity's serializer copies such non-Object classes by value, so after
            // Instantiate they would be two separate objects.
            if (!t.IsValueType) map[v] = copy;
            // Every field of a nested object is copied here except NonSerialized ones and
            // delegates, private ones too; Unity applies the same public-or-[SerializeField] rule
            // inside nested classes as on components.
            for (var type = t; type != null && type != typeof(object) && type != typeof(ValueType); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, Value(f.GetValue(v), map));
            return copy;
        }
    }
}
