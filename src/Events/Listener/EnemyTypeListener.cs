/*
 * Component relaying an EnemyTypeEvent's payload into an Inspector-wired UnityEnemyTypeEvent.
 */
using Element;
using Events.Event;
using Events.UnityEvent;

namespace Events.Listener
{
    public class
        EnemyTypeListener : BaseGameEventListener<EnemyEntity, EnemyTypeEvent, UnityEnemyTypeEvent>
    {
    }
}
