/*
 * Asset-menu event that broadcasts a string to registered listeners.
 */
using UnityEngine;

namespace Events.Event
{
    [CreateAssetMenu(fileName = "New String Event", menuName = "Village/Game Events/String Event")]
    public class StringEvent : BaseGameEvent<string>
    {
    }
}
