// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine, not rebuilt here).
// Messages (Awake, OnEnable, Start, Update, ...) are found by name, any visibility, and called by Host.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject => _go;
        public Transform transform => _go.transform;

        public T GetComponent<T>() => _go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => _go.TryGetComponent(out component);
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);

        internal void Attach(GameObject go)
        {
            _go = go;
            go.components.Add(this);
            if (this is MonoBehaviour mb) Host.behaviours.Add(mb);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Host.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        /// <summary>Runs the routine to its first yield now; later steps run in the frame's coroutine phase.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.IsLive || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Host.coroutines.Add(c);
            Host.Step(c);
            return c;
        }

        /// <summary>
        /// Only the Coroutine overload is shown; Unity's StopCoroutine also takes an IEnumerator or
        /// a method name. Here stopping only marks the routine done, and Host drops it after the
        /// frame's coroutine phase.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Host.coroutines)
                if (ReferenceEquals(c.owner, this)) c.done = true;
        }
    }
}
