/*
 * Inspector-set card holding a sprite and an integer value, both read-only.
 */
using System;
using UnityEngine;

namespace Element.UI
{
    [Serializable]
    public class Card
    {
        [SerializeField] private Sprite cardSprite;
        [SerializeField] private int value;

        public Sprite CardSprite => cardSprite;

        public int Value => value;
    }
}
