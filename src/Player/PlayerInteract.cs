/*
 * Holds the interactable that mouse hover last selected and, each frame while interaction is
 * enabled, calls its Interact when E is pressed. Before that call it rechecks
 * IsInteractionAllowed. If the object no longer allows use, EndInteract is called and the focus is
 * dropped. Separately, leaving the trigger of a merchant, casino or quest-order object deselects
 * it.
 */
using Interactable;
using UnityEngine;

namespace Player
{
    public class PlayerInteract : MonoBehaviour
    {
        public bool IsInteract { set => isInteract = value; }
        private bool isInteract = true;

        private InteractableBase interactableInFocus;
        private GameObject target;
        public void SetInteractable(InteractableBase interactable)
        {
            interactableInFocus = interactable;
        }

        public void ClearInteractable(InteractableBase interactable)
        {
            // Only the object that holds focus can clear it, so a late exit from an older object
            // keeps a newer focus.
            if (interactableInFocus == interactable)
            {
                interactableInFocus = null;
            }
        }

        private void Update()
        {
            if(!isInteract)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.E) && interactableInFocus != null)
            {
                
                if (!interactableInFocus.IsInteractionAllowed())
                {
                    interactableInFocus.EndInteract();
                    interactableInFocus = null;
                    return;
                }
                interactableInFocus.Interact();
            }
        }

        private void OnTriggerExit2D(Collider2D col)
        {
            
            var merchantInteract = col.gameObject.GetComponent<MerchantInteract>();
            if (merchantInteract != null)
            {
                merchantInteract.DeSelect();
                // Leaving a merchant also hides the player's backGround object.
                PlayerInstance.Instance.backGround.SetActive(false);
            }

            var casinoType = col.gameObject.GetComponent<CasinoType>();
            if (casinoType != null)
            {
                casinoType.DeSelect();
            }

            var questsOrderInteract = col.gameObject.GetComponent<QuestsOrderInteract>();
            if (questsOrderInteract != null)
            {
                questsOrderInteract.DeSelect();
            }
        }
    }
}
