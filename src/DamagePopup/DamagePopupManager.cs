/*
 * Pool of DamagePopup instances that outlives scene loads. Awake keeps the first manager as
 * Instance and destroys any later copy before it builds a pool. It prefills a queue with inactive
 * popups parented under itself. GetPopup dequeues one and creates another first if the queue is
 * empty. ReturnPopup deactivates the popup and queues it again. GetPopup hands popups back still
 * inactive; DamagePopup.Setup is what turns them on.
 */
using System.Collections.Generic;
using Enum;
using UnityEngine;

namespace DamagePopup
{
    public class DamagePopupManager : MonoBehaviour
    {
        [SerializeField] private DamagePopup damagePopupPrefab;
        [SerializeField] private int initialPoolSize = 50;

        private Queue<DamagePopup> popupPool = new Queue<DamagePopup>();

        public static DamagePopupManager Instance { get; private set; }

        private void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            InitializePool();
            DontDestroyOnLoad(gameObject);
        }

        private void InitializePool()
        {
            for (int i = 0; i < initialPoolSize; i++)
            {
                CreateNewPopup();
            }
        }

        private void CreateNewPopup()
        {
            DamagePopup newPopup = Instantiate(damagePopupPrefab, transform);
            newPopup.gameObject.SetActive(false);
            popupPool.Enqueue(newPopup);
        }

        public DamagePopup GetPopup()
        {
            // The pool grows by one whenever it runs dry and nothing here ever destroys popups.
            if (popupPool.Count == 0)
            {
                CreateNewPopup();
            }

            return popupPool.Dequeue();
        }

        public void ReturnPopup(DamagePopup popup)
        {
            popup.gameObject.SetActive(false);
            popupPool.Enqueue(popup);
        }
    }
}
