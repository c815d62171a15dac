/*
 * Asset-menu event that broadcasts an EnemyEntity to its registered listeners.
 */
using Element;
using UnityEngine;

namespace Events.Event
{
    [CreateAssetMenu(fileName = "New EnemyType Event",
        menuName = "Village/Game Events/EnemyType Event")]
    public class EnemyTypeEvent : BaseGameEvent<EnemyEntity>
    {
    }
}
