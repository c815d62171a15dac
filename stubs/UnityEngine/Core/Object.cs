// Stand-in for UnityEngine.Object (Unity engine, not rebuilt here): name, Unity's null semantics (a destroyed object
// equals null), Destroy deferred to the end of the frame, DontDestroyOnLoad, and Instantiate.
// Instantiate copies a GameObject hierarchy with its components: every instance field is copied (not [NonSerialized]);
// references to objects inside the copied hierarchy point at the copies (so do single-method listeners aimed at them,
// as persistent UnityEvent links), other UnityEngine.Objects are shared; arrays, List<T>, Dictionary<K,V>, structs and
// [Serializable] / stand-in classes are deep-copied; other classes keep the new component's initial value. A ScriptableObject copy is a memberwise clone whose lists and serializable classes are
// deep-copied. Awake/OnEnable of the copy run before Instantiate returns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal string _name = "";
        internal bool destroyed, destroyPending;

        public string name
        {
            get => this is Component c ? c.gameObject._name : _name;
            set { if (this is Component c) c.gameObject._name = value; else _name = value; }
        }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object exists) => !Dead(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Builds the text from the short type name, so a GameObject shows as "Cube (GameObject)";
        /// Unity uses the full type name and gives "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            if (t <= 0f) MarkPending(obj);
            Host.destroyQueue.Add((obj, Time.now + t));
        }

        static void MarkPending(Object o)
        {
            o.destroyPending = true;
            if (o is not GameObject g) return;
            foreach (var c in g.components) c.destroyPending = true;
            foreach (var ch in g.transform.children) MarkPending(ch.gameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // For an object that has a parent, this stub marks its root to survive the scene load;
            // Unity keeps only root GameObjects this way and leaves a child as it is, with a
            // warning.
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, null, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Clone(original, parent, (position, rotation));

        static Object Clone(Object original, Transform parent, (Vector3 p, Quaternion r)? pose)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is not GameObject && original is not Component)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.destroyed = copy.destroyPending = false;
                copy._name = original._name + "(Clone)";
                CopyFields(original, copy, map);
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            var pairs = new List<(Component, Component)>();
            var go = CloneTree(src, null, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            go._name = src._name + "(Clone)";
            go.transform.SetParentQuiet(parent, false);
            if (pose is var (p, r)) { go.transform.position = p; go.transform.rotation = r; }
            go.isPrefab = false;
            Host.Refresh(go);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src._name) { isPrefab = parent == null, layer = src.layer, tag = src.tag };
            go.transform.SetParentQuiet(parent, false);
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            go._active = src._active;
            Transform st = src.transform, dt = go.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            map[src] = go;
            map[st] = dt;
            pairs.Add((st, dt));
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(go);
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in src.transform.children) CloneTree(ch.gameObject, dt, map, pairs);
            return go;
        }

        static readonly object Keep = new();

        static bool IsCoreBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
            t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && !IsCoreBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields without [SerializeField] are copied here as well. Unity's
                    // Instantiate copies only serialized fields, so the others keep the values a
                    // new instance starts with.
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    var v = Copy(f.GetValue(src), map);
                    if (v != Keep) f.SetValue(dst, v);
                }
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null or string: return v;
                case Delegate d: // a single listener on an object inside the copy moves to its copy (a persistent link)
                    return d.Target is Object dt && map.TryGetValue(dt, out var nt) && d.GetInvocationList().Length == 1
                        ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case YieldInstruction or IEnumerator: return Keep;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (map.TryGetValue(v, out var done)) return done;
            object El(object e) { var c = Copy(e, map); return c == Keep ? e : c; }
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = r;
                for (var i = 0; i < a.Length; i++) r.SetValue(El(a.GetValue(i)), i);
                return r;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                var r = Activator.CreateInstance(t);
                map[v] = r;
                if (v is IDictionary d) foreach (DictionaryEntry e in d) ((IDictionary)r).Add(El(e.Key), El(e.Value));
                else foreach (var e in (IList)v) ((IList)r).Add(El(e));
                return r;
            }
            var deep = t.IsValueType || !(t.Namespace ?? "").StartsWith("System") &&
                (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly);
            if (!deep) return Keep;
            // A boxed struct is already a private copy; a class gets a new instance (its initial values stay where Keep).
            var copy = t.IsValueType ? v
                : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null
                    ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
            if (!t.IsValueType) map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
