/*
 * Serializable UnityEvent taking a bool, so its responses can be set in the Inspector.
 */
using UnityEngine.Events;

namespace Events.UnityEvent
{
    [System.Serializable]
    public class UnityBooleanEvent : UnityEvent<bool>
    {
    }
}
