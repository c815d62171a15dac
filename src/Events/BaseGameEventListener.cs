/*
 * Component that registers with an event asset while enabled and forwards each raised value into a
 * serialized UnityEvent whose responses are wired in the Inspector. With no asset assigned it
 * registers nothing.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Events
{
    public abstract class BaseGameEventListener<T, E, UER> : MonoBehaviour,
        IGameEventListener<T> where E : BaseGameEvent<T> where UER : UnityEvent<T>
    {
        [SerializeField] private E gameEvent;
        [SerializeField] private UER unityEventResponse;

        /// <summary>
        /// Registration happens only in OnEnable and OnDisable, so a value assigned here takes
        /// effect at the next enable.
        /// </summary>
        public E GameEvent
        {
            get => gameEvent;
            set => gameEvent = value;
        }

        private void OnEnable()
        {
            if (gameEvent == null) return;
            GameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            if (gameEvent == null) return;
            GameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(T item)
        {
            unityEventResponse?.Invoke(item);
        }
    }
}
