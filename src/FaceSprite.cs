/*
 * Serializable pairing of a column symbol with the sprite shown for it.
 */
using UnityEngine;

[System.Serializable]
public class FaceSprite
{
    [SerializeField] private Enum.ColumnSymbol symbol;
    [SerializeField] private Sprite face;

    public Enum.ColumnSymbol Symbol => symbol;
    public Sprite Face => face;
}
