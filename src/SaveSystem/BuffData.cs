using System;

namespace SaveSystem
{
    /// <summary>
    /// Saved active buff: the buff asset's GuidItem and the seconds it has left.
    /// </summary>
    [Serializable]
    public class BuffData
    {
        public string guid;
        public float duration;
    }
}
