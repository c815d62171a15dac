/*
 * Serializable pairing of an event asset with a UnityEvent response. It only stores the two and
 * registers nothing itself.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Events
{
    [Serializable]
    public class ResponseEvent<T, E, UER> where E : BaseGameEvent<T>
        where UER : UnityEvent<T>
    {
        [SerializeField] public E custonEvent;
        [SerializeField] private UER onPickedResponse;

        public UER OnPickedResponse => onPickedResponse;
    }
}
