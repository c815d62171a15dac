/*
 * Inspector-set pairing of a quest mark kind with a sprite for it, read-only from code.
 */
using System;
using Enum;
using UnityEngine;

namespace Element
{
    [Serializable]
    public class QuestMark
    {
        [SerializeField] private QuestMarkEnum questMarkType;
        [SerializeField] private Sprite questMarkSprite;

        public QuestMarkEnum QuestMarkType => questMarkType;

        public Sprite QuestMarkSprite => questMarkSprite;
    }
}
