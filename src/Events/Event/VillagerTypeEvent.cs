/*
 * Asset-menu event that broadcasts a VillagerTypeEntity to its registered listeners.
 */
using Element;
using UnityEngine;

namespace Events.Event
{
    [CreateAssetMenu(fileName = "New VillagerType Event",
        menuName = "Village/Game Events/VillagerType Event")]
    public class VillagerTypeEvent : BaseGameEvent<VillagerTypeEntity>
    {
    }
}
