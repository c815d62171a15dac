/*
 * An inspector-set villager entry holding the type used as the lookup key, the name passed to
 * translation, and the portrait shown in the dialogue box.
 */
using UnityEngine;

[System.Serializable]
public class VillagerInfo
{
    [SerializeField] VillagerType villagerType;
    [SerializeField] private string name;
    [SerializeField] private Sprite icon;

    public VillagerType VillagerType => villagerType;
    public string Name => name;
    public Sprite Icon => icon;
}
