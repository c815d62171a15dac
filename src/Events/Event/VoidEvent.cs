/*
 * Asset-menu event with no payload; its parameterless Raise sends a fresh Void value to every
 * listener.
 */
using Events.UnityEvent;
using UnityEngine;

namespace Events.Event
{
    [CreateAssetMenu(fileName = "New Void Event", menuName = "Village/Game Events/Void Event")]
    public class VoidEvent : BaseGameEvent<Void>
    {
        public void Raise()
        {
            Raise(new Void());
        }
    }
}
