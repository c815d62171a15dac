/*
 * Holds the player's saved stats as public fields with no logic; a serializer that writes public
 * fields, such as the ES3 class, stores each one as is.
 */
using System;
using System.Collections.Generic;

namespace SaveSystem
{
    /// <summary>
    /// Saved base stats, level, experience and skill points of the player.
    /// </summary>
    [Serializable]
    public class PlayerStatData
    {
        public float baseMoveSpeed;
        public float baseMagicResistance;
        /// <summary>
        /// When ES3.Load builds this object, any field missing from the saved JSON keeps its
        /// default, so these lists can be null.
        /// </summary>
        public List<float> percentageMagicResistanceIncrease;
        public List<float> percentageMagicResistanceDecrease;
        public int baseArmor;
        public float baseHealth;
        public int level;
        public int freeSkillPoints;
        public int currentExperience;
        public int neededExperience;
        public int maxCountCompanion;
        public int strengthPoints;
        public int agilityPoints;
        public int vitalityPoints;
        public int intellectPoints;
        public int wisdomPoints;
        public int precisionPoints;
    }
}
