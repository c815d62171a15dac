/*
 * Global lookup for game content. On Awake it copies the serialized lists of items, buffs and
 * companions into dictionaries keyed by guid or by villager type, and the first instance becomes
 * the persistent Instance. Guid and type lookups read those dictionaries, while enemy sprites are
 * found by scanning their list. Code that resolves saved guids, such as buff loading, depends on
 * this Awake having run first.
 */
using System.Collections.Generic;
using System;
using Quests.BanditsQuest;
using UnityEngine;

public class DataBase : MonoBehaviour
{
    public static DataBase Instance;

    [SerializeField]
    private List<EnemyImage> enemies = new List<EnemyImage>();

    [SerializeField]
    private List<ItemAbstractObject> allItems = new List<ItemAbstractObject>();

    [SerializeField]
    private List<ScriptableBuff> allBuffs = new List<ScriptableBuff>();

    [SerializeField]
    private List<WarriorCore> allCompanion = new List<WarriorCore>();

    private readonly Dictionary<string, ItemAbstractObject> allItemsWithGuid = new Dictionary<string, ItemAbstractObject>();

    private readonly Dictionary<string, ScriptableBuff> allBuffsWithGuid =
        new Dictionary<string, ScriptableBuff>();

    private readonly Dictionary<VillagerType, WarriorCore> allCompanionWithType = new Dictionary<VillagerType, WarriorCore>();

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

        MakeItemWithGuid();
        MakeBuffWithGuid();
        MakeCompanionWithType();

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Linear scan that returns the sprite of the first entry with a matching type, or null when no
    /// entry matches.
    /// </summary>
    public Sprite GetEnemyImageByType(Enum.EnemyTypeEnum enemyTypeEnum)
    {
        foreach (var enemy in enemies)
        {
            if (enemy.enemyTypeEnum == enemyTypeEnum)
            {
                return enemy.image;
            }
        }
        return null;
    }

    public ItemAbstractObject GetItemByGuid(string guid)
    {
        // Unlike the buff and companion lookups, an unknown guid here throws KeyNotFoundException
        // instead of returning null.
        return allItemsWithGuid[guid];
    }

    public ScriptableBuff GetBuffByGuid(string guid)
    {
        if (allBuffsWithGuid.ContainsKey(guid))
        {
            return allBuffsWithGuid[guid];
        }

        return null;
    }

    public WarriorCore GetCompanionByType(VillagerType type)
    {
        if (allCompanionWithType.ContainsKey(type))
        {
            return allCompanionWithType[type];
        }

        return null;
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so every item guid in the list must be unique; the
    /// same holds for buff guids and companion villager types below.
    /// </summary>
    private void MakeItemWithGuid()
    {
        foreach (var item in allItems)
        {
            allItemsWithGuid.Add(item.GuidItem, item);
        }
    }

    private void MakeBuffWithGuid()
    {
        foreach (var buff in allBuffs)
        {
            allBuffsWithGuid.Add(buff.GuidItem, buff);
        }
    }

    private void MakeCompanionWithType()
    {
        foreach (var companion in allCompanion)
        {
            allCompanionWithType.Add(companion.VillagerType, companion);
        }
    }
}

[Serializable]
public class EnemyImage
{
    public Enum.EnemyTypeEnum enemyTypeEnum;
    public Sprite image;
}
