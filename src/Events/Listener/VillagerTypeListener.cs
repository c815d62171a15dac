/*
 * Component relaying a VillagerTypeEvent's payload into an Inspector-wired UnityVillagerTypeEvent.
 */
using Element;
using Events.Event;
using Events.UnityEvent;

namespace Events.Listener
{
    public class VillagerTypeListener : BaseGameEventListener<VillagerTypeEntity, VillagerTypeEvent, UnityVillagerTypeEvent>
    {
    }
}
