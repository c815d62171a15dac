/*
 * One inventory slot that pairs an item and a stack count with its icon and count label. Remove
 * clears the data and the UI together, while Draw rebuilds the UI from the current Item and Count.
 * Callers that set those properties must call Draw afterwards.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour
{
    [SerializeField]
    private ItemAbstractObject item;
    [SerializeField]
    private int count;

    [SerializeField]
    private Image iconItem;
    [SerializeField]
    private TextMeshProUGUI countItem;
    [SerializeField]
    private Sprite emptyIcon;

    public ItemAbstractObject Item { get => item; set => item = value; }
    public Image IconItem => iconItem;
    public TextMeshProUGUI CountItem => countItem;
    public int Count { get => count; set => count = value; }

    public void Remove()
    {
        item = null;
        count = 0;
        countItem.text = "";
        iconItem.sprite = emptyIcon;
    }

    public void Draw()
    {
        // A zero count shows an empty label rather than "0".
        countItem.text = count == 0 ? "" : count.ToString();
        iconItem.sprite = item != null ? item.Icon : emptyIcon;
    }
}
