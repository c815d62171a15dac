/*
 * Serializable pair of an NPC stage and a description text, set in the inspector and read-only to
 * code.
 */
using System;
using UnityEngine;

namespace Quests.Entity
{
    [Serializable]
    public class QuestDescription
    {
        [SerializeField] private NPCStage npcStage;
        [SerializeField] private string description;

        public NPCStage NpcStage => npcStage;
        public string Description => description;
    }
}
