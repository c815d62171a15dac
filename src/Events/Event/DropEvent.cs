/*
 * Asset-menu event that broadcasts a DropEntity to registered listeners.
 */
using Element;
using UnityEngine;

namespace Events.Event
{
    [CreateAssetMenu(fileName = "New Drop Event", menuName = "Village/Game Events/Drop Event")]
    public class DropEvent : BaseGameEvent<DropEntity>
    {
    }
}
