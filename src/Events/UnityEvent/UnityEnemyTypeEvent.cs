/*
 * Serializable UnityEvent taking an EnemyEntity, so its responses can be set in the Inspector.
 */
using Element;
using UnityEngine.Events;

namespace Events.UnityEvent
{
    [System.Serializable]
    public class UnityEnemyTypeEvent : UnityEvent<EnemyEntity>
    {
    }
}
