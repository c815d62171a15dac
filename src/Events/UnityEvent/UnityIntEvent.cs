/*
 * Serializable UnityEvent taking an int, so its responses can be set in the Inspector.
 */
using UnityEngine.Events;

namespace Events.UnityEvent
{
    [System.Serializable]
    public class UnityIntEvent : UnityEvent<int>
    {
    }
}
