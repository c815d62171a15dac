/*
 * Shows the outline effect while the object is selected by hover and hides it when the selection
 * ends; Interact keeps the base behaviour.
 */
using OutlineFx;
using UnityEngine;

namespace Interactable
{
    public class InteractableWithIconBox : InteractableBase
    {
        [SerializeField] protected OutlineFx.OutlineFx outlineFx;
        
        protected virtual void Start()
        {
        }

        public override void BeginInteract()
        {
            outlineFx.enabled = true;
        }

        public override void EndInteract()
        {
            outlineFx.enabled = false;
        }
    }
}
