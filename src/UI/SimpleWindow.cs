/*
 * Window shown by toggling one GameObject. canClose lets a window refuse to close, and an
 * inventory window also removes the "OpenInventory" disarm debuff when it closes.
 */
using UnityEngine;

namespace UI
{
    public class SimpleWindow : AbstractWindow
    {
        [SerializeField]
        private GameObject windowUI;
        [SerializeField]
        private bool isInventory;
        [SerializeField]
        private bool canClose = true;

        public override bool IsOpen()
        {
            // activeSelf reads only the window object's own flag, not whether its parents are
            // active.
            return windowUI.activeSelf;
        }
        
        public override bool CanClose()
        {
            return canClose;
        }

        public override void Close()
        {
            if (isInventory)
            {
                PlayerInstance.Instance.PlayerStats.DisarmDebuff.Remove("OpenInventory");
            }

            windowUI.SetActive(false);
        }

        public override void Open()
        {
            windowUI.SetActive(true);
        }
    }
}
