/*
 * Holds a list of Card entries set in the inspector.
 */
using System.Collections.Generic;
using Element.UI;
using UnityEngine;

public class StaticCardSprites : MonoBehaviour
{
    [SerializeField] private List<Card> cards = new();
    public List<Card> Cards => cards;
}
