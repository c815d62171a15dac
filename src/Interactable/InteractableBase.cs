/*
 * Hover-based selection for objects the player can use. While the mouse is over the object and the
 * player stands within 0.8 units, OnMouseOver marks it selected, calls BeginInteract, shows a
 * localized tooltip for its interact type and registers it with the player's PlayerInteract, which
 * calls Interact when E is pressed. Exit undoes all of these steps. It runs when the mouse leaves,
 * or when the player moves more than 0.8 units away while the mouse still hovers.
 */
using Enum;
using UnityEngine;

namespace Interactable
{
    public abstract class InteractableBase:MonoBehaviour, IInteractable
    {
        [SerializeField] private InteractType interactType;
        /// <summary>
        /// Keeps OnMouseOver, which fires on every hovered frame, from repeating the selection
        /// steps.
        /// </summary>
        private bool isSelected;

        public virtual void BeginInteract()
        {
        }

        public virtual void Interact()
        {
        }

        public virtual void EndInteract()
        {
        }

        public virtual bool IsInteractionAllowed()
        {
            return true;
        }


        public void OnMouseOver()
        {
            if (isSelected)
            {
                if (Vector2.Distance(gameObject.transform.position,
                    PlayerInstance.Instance.gameObject.transform.position) > 0.8f)
                {
                    Exit();
                }
        
                return;
            }
        
            if (!IsInteractionAllowed())
            {
                return;
            }

            if (Vector2.Distance(gameObject.transform.position,
                PlayerInstance.Instance.gameObject.transform.position) > 0.8f)
            {
                return;
            }
        
            isSelected = true;
            BeginInteract();
            TooltipSystem.Instance.selectedObject = gameObject;
            TooltipSystem.Show("",LifeLocalization.GetTranslationText(InteractTypeTranslate.Translate(interactType)));
            PlayerInstance.Instance.PlayerInteract.SetInteractable(this);
        }

        public void OnMouseExit()
        {
            Exit();
        }
    
        private void Exit(){
            EndInteract();
            TooltipSystem.Instance.selectedObject = null;
            TooltipSystem.Hide();
            PlayerInstance.Instance.PlayerInteract.ClearInteractable(this);
            isSelected = false;
        }
    }
}
