// Stand-in for UnityEngine.GameObject (Unity engine, not rebuilt here): components, activation, layer, tag, Find.
// `new GameObject(name)` is live in the loaded scene; a prefab (Host.CreatePrefab) is kept out of it and gets no messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool _active = true, isPrefab, dontDestroy;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            _name = name;
            new Transform().Attach(this);
            Host.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent is not { } p || p.gameObject.activeInHierarchy);
        internal bool IsLive => !destroyed && !transform.root.gameObject.isPrefab;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                var n = (Transform)Activator.CreateInstance(type, true);
                transform.MoveTo(n);
                return n;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            Host.Refresh(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var c = GetComponent<T>();
            if (c != null) return c;
            foreach (var ch in transform.children)
                if ((c = ch.gameObject.GetComponentInChildren<T>(includeInactive)) != null) return c;
            return default;
        }

        /// <summary>The first active live object with this name.</summary>
        public static GameObject Find(string name) =>
            Host.objects.FirstOrDefault(g => g._name == name && g.IsLive && g.activeInHierarchy);

        /// <summary>Every object of the loaded scene and DontDestroyOnLoad (not prefabs, not destroyed), active or not.</summary>
        internal static IEnumerable<GameObject> AllLive() => Host.objects.Where(g => g.IsLive).ToList();

        /// <summary>Calls the named method on each MonoBehaviour of this object that has it (as Unity's physics/mouse messages).</summary>
        internal void SendMessageToBehaviours(string method, params object[] args)
        {
            if (!IsLive) return;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray()) Host.Send(mb, method, args);
        }
    }
}
