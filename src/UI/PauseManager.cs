using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Keeps the enabled windows; Escape closes every open window that can be closed.
    /// </summary>
    public class PauseManager : MonoBehaviour
    {
        public static PauseManager Instance;

        private readonly List<IWindow> windows = new List<IWindow>();

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }

            // A copy, since closing a window may disable it and unregister it.
            foreach (var window in windows.ToList())
            {
                if (window.IsOpen() && window.CanClose())
                {
                    window.Close();
                }
            }
        }

        public void RegisterWindow(IWindow window)
        {
            if (!windows.Contains(window))
            {
                windows.Add(window);
            }
        }

        public void UnregisterWindow(IWindow window)
        {
            windows.Remove(window);
        }
    }
}
