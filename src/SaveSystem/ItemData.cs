using System;

namespace SaveSystem
{
    /// <summary>
    /// Saved inventory slot: the item's GuidItem (null for an empty slot) and its count.
    /// </summary>
    [Serializable]
    public class ItemData
    {
        public string guid;
        public int count;
    }
}
