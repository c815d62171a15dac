/*
 * Serializable pair of villager type and NPC stage. Unlike the read-only records beside it, both
 * fields have setters. The constructor also lets code build one outside the Inspector.
 */
using System;
using Enum;
using UnityEngine;

namespace Element
{
    [Serializable]
    public class VillageDialogueStage
    {
        [SerializeField] private VillagerType villagerType;
        [SerializeField] private NPCStage npcStage;

        public VillageDialogueStage(VillagerType villagerType, NPCStage npcStage)
        {
            this.villagerType = villagerType;
            this.npcStage = npcStage;
        }

        public VillagerType VillagerType
        {
            get => villagerType;
            set => villagerType = value;
        }

        public NPCStage NpcStage
        {
            get => npcStage;
            set => npcStage = value;
        }
    }
}
