/*
 * Base asset for every item kind, holding its icon, name, description, price, stack and quest
 * flags and a guid. The guid is the only writable property, and DataBase uses it as the lookup
 * key.
 */
using UnityEngine;

public abstract class ItemAbstractObject : ScriptableObject
{
    [SerializeField]
    private Sprite icon;

    [SerializeField]
    private string nameItem;

    [SerializeField]
    [Multiline]
    private string description;

    [SerializeField]
    private int price;

    [SerializeField]
    private bool isStacked;

    [SerializeField]
    private bool isQuestItem;

    [SerializeField]
    private string guidItem;

    public Sprite Icon => icon;
    public string Name => nameItem;
    public string Description => description;
    public string GuidItem
    {
        get => guidItem;
        set => guidItem = value;
    }

    public int Price => price;
    public bool IsStacked => isStacked;
    public bool IsQuestItem => isQuestItem;
}
