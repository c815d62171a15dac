/*
 * Serializable UnityEvent taking a VillagerTypeEntity, so its responses can be set in the
 * Inspector.
 */
using Element;
using UnityEngine.Events;

namespace Events.UnityEvent
{
    [System.Serializable]
    public class UnityVillagerTypeEvent : UnityEvent<VillagerTypeEntity>
    {
    }
}
