using System.Collections.Generic;

/// <summary>
/// A villager and the dialogues it can pick from, in priority order.
/// </summary>
[System.Serializable]
public class VillageDialogue
{
    public VillagerType villagerType;
    public List<Dialogue> dialogues = new();
}
