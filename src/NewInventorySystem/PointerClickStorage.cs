/*
 * Base click handler for storage slots; its click does nothing, and chest and shop slots override
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace NewInventorySystem
{
    public abstract class PointerClickStorage : MonoBehaviour, IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
