/*
 * Serializable UnityEvent taking a Void, so its responses can be set in the Inspector.
 */
using UnityEngine.Events;

namespace Events.UnityEvent
{
    [System.Serializable]
    public class UnityVoidEvent : UnityEvent<Void>
    {
    }
}
