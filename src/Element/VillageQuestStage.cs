/*
 * Serializable, changeable pair of quest mark kind and villager type. It has no explicit
 * constructor, so its values come from the Inspector or the setters.
 */
using System;
using Enum;
using UnityEngine;

namespace Element
{
    [Serializable]
    public class VillageQuestStage
    {
        [SerializeField] private QuestMarkEnum questMarkType;
        [SerializeField] private VillagerType villagerType;

        public QuestMarkEnum QuestMarkType
        {
            get => questMarkType;
            set => questMarkType = value;
        }

        public VillagerType VillagerType
        {
            get => villagerType;
            set => villagerType = value;
        }
    }
}
