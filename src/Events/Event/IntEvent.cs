/*
 * Asset-menu event that broadcasts an int to registered listeners.
 */
using UnityEngine;

namespace Events.Event
{
    [CreateAssetMenu(fileName = "New Int Event", menuName = "Village/Game Events/Int Event")]
    public class IntEvent : BaseGameEvent<int>
    {
    }
}
