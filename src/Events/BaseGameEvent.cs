/*
 * ScriptableObject event asset holding a list of listeners and calling each one's OnEventRaised
 * with the raised value. Registering a listener that is already present does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Events
{
    public abstract class BaseGameEvent<T> : ScriptableObject
    {
        private readonly List<IGameEventListener<T>> _eventListeners =
            new List<IGameEventListener<T>>();

        public void Raise(T item)
        {
            // Walks from the end so a listener that unregisters itself during its callback only
            // shifts entries already visited.
            for (var i = _eventListeners.Count - 1; i >= 0; i--)
                _eventListeners[i].OnEventRaised(item);
        }

        public void RegisterListener(IGameEventListener<T> listener)
        {
            if (!_eventListeners.Contains(listener))
                _eventListeners.Add(listener);
        }

        public void UnregisterListener(IGameEventListener<T> listener)
        {
            if (_eventListeners.Contains(listener))
                _eventListeners.Remove(listener);
        }
    }
}
