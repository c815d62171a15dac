/*
 * Inspector-set pairing of an Edgar level graph with an integer weight, both read-only from code.
 */
using System;
using Edgar.Unity;
using UnityEngine;

namespace DungeonGenerator
{
    [Serializable]
    public class LevelGraphWeight
    {
        [SerializeField] private LevelGraph graph;
        [SerializeField] private int weight;

        public LevelGraph Graph => graph;

        public int Weight => weight;
    }
}
