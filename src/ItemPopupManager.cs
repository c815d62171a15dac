/*
 * Shows pooled popups for picked-up items. An item has one view while it is in the active
 * dictionary, and a repeat pickup adds to that view's count and restarts its timer. Views come
 * from a queue filled by Preload and by Release, which each view calls when its life ends. A new
 * view is instantiated only when the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemPopupManager : MonoBehaviour
{
    public static ItemPopupManager Instance;
        
    [Header("Settings")]
    [SerializeField] private ItemPopupView entryPrefab;
    [SerializeField] private Transform container;
    [SerializeField] private float entryLifetime = 2.5f;
    [SerializeField] private int preloadCount = 2;
        
    private readonly Dictionary<ItemAbstractObject, ItemPopupView> active = new Dictionary<ItemAbstractObject, ItemPopupView>();
    private readonly Queue<ItemPopupView> pool = new Queue<ItemPopupView>();

    private void Awake()
    {
        // A second manager leaves Instance alone and skips preloading, but it stays in the scene.
        if (Instance != null) return;

        Instance = this;
        Preload();
    }

    private void Preload()
    {
        for (int i = 0; i < preloadCount; i++)
        {
            ItemPopupView p = CreateNew();
            pool.Enqueue(p);
        }
    }

    public void AddItem(ItemAbstractObject item, int amount)
    {
        // If the item is already showing, the amount is added to its count and its row moves to
        // the end of the container.
        if (active.TryGetValue(item, out ItemPopupView view))
        {
            view.UpdateCount(amount);
            view.transform.SetAsLastSibling();
            return;
        }
            
        ItemPopupView p = Get();
        // Keeps a pooled view under the container, and SetAsLastSibling puts the newest entry last.
        p.transform.SetParent(container, false);
        p.transform.SetAsLastSibling();
        p.Activate(item, amount, entryLifetime);
        active.Add(item, p);
    }

    private ItemPopupView Get()
    {
        if (pool.Count > 0)
        {
            return pool.Dequeue();
        }
            
        return CreateNew();
    }

    private ItemPopupView CreateNew()
    {
        ItemPopupView view = Instantiate(entryPrefab, container);
        view.Initialize(this);
        view.gameObject.SetActive(false);
        return view;
    }

    public void Release(ItemPopupView entry)
    {
        // Item is read before Deactivate clears it, so the active entry is removed while its key
        // is still known.
        if (entry.Item != null)
            active.Remove(entry.Item);
            
        entry.Deactivate();
        pool.Enqueue(entry);
    }
}
