/*
 * Serializable UnityEvent taking a string, so its responses can be set in the Inspector.
 */
using UnityEngine.Events;

namespace Events.UnityEvent
{
    [System.Serializable]
    public class UnityStringEvent : UnityEvent<string>
    {
    }
}
