/*
 * Base for windows tracked by the pause manager. Enabling the component registers it and disabling
 * it unregisters it; subclasses define how to open, close and report their state.
 */
using UnityEngine;

namespace UI
{
    public abstract class AbstractWindow : MonoBehaviour, IWindow
    {
        public abstract bool IsOpen();

        public abstract bool CanClose();

        public abstract void Close();

        public abstract void Open();
        

        protected virtual void OnEnable()
        {
            // The null-conditional skips registration when there is no PauseManager instance.
            PauseManager.Instance?.RegisterWindow(this);
        }

        protected virtual void OnDisable()
        {
            PauseManager.Instance?.UnregisterWindow(this);
        }
    }
}
