/*
 * Asset-menu event that broadcasts a bool to registered listeners.
 */
using UnityEngine;

namespace Events.Event
{
    [CreateAssetMenu(fileName = "New Boolean Event", menuName = "Village/Game Events/Boolean Event")]
    public class
        BooleanEvent : BaseGameEvent<bool>
    {
    }
}
