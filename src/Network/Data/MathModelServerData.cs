/*
 * ScriptableObject holding a slot machine's math model: grid size, reel and payline flags, payline
 * and payout tables, and a list of MathData sets. Each set has its own symbol tables, wild options
 * and SpecialMathData reward tables. Unity does not serialize int[,] fields, so every 2D table
 * lives in an Array2Dint wrapper and is exposed as int[,] through a property.
 */
using System;
using System.Collections.Generic;
using Helpers;
using UnityEngine;

namespace Network.Data
{
    [System.Serializable]
    public class MathModelServerData : ScriptableObject
    {
        public int rowCount;
        public int columnCount;
        public bool isCascadingReel;
        public bool isIrregular;
        public bool allPaylines;
        public int[] freeSpinsCount;
        public int minBonusSymbolCount;
        public string[] symbolnames;
        public MatchDirection matchingDirection;

        [SerializeField]
        private List<MathData> mathData = new List<MathData>();

        [SerializeField]
        private Array2Dint paylineGroup = new Array2Dint();

        [SerializeField]
        private Array2Dint symbolPayoutGroup = new Array2Dint();

        /// <summary>
        /// Reading clamps indexes past the end to the last set, so with 3 sets index 5 returns
        /// mathData[2]; an empty list or negative index throws. Writing ignores the index and
        /// appends the value.
        /// </summary>
        public MathData this[int index]
        {
            get
            {
                if (index < mathData.Count)
                {
                    return mathData[index];
                }

                return mathData[mathData.Count - 1];
            }

            set
            {
                mathData.Add(value);
            }
        }

        public int[,] PaylineGroup
        {
            get
            {
                return paylineGroup.value;
            }

            set
            {
                // While allPaylines is true, assignments are dropped and the stored table stays as
                // it was.
                if (!allPaylines)
                {
                    paylineGroup.value = value;
                }
            }
        }

        /// <summary>
        /// Row count of the first set's normalSymbol table; needs at least one MathData entry.
        /// </summary>
        public int nSymbols
        {
            get
            {
                return this.mathData[0].normalSymbol.GetLength(0);
            }
        }

        public int[,] SymbolPayoutGroup
        {
            get
            {
                return symbolPayoutGroup.value;
            }

            set
            {
                symbolPayoutGroup.value = value;
            }
        }

        /// <summary>
        /// One set of reel and feature settings; the bool flags switch features such as expanding,
        /// random and group wilds, and the tables are kept in Array2Dint for serialization.
        /// </summary>
        [System.Serializable]
        public class MathData
        {
            public int nGroupSymbols;
            public bool isGroupWild;
            public bool isNudgeWild;
            public bool[] individualGroup;
            public bool hasConditionalExpandingWild;
            public bool hasExpandingWild;
            public bool hasSplitMultiple;
            public bool hasSplitSymbol;
            public bool hasSpecialSymbol;
            public bool hasExternalScatter;
            public bool hasRandomWild;
            public bool hasTwoBonus;
            public bool hasOnReelBonus;
            public float[] randomWildCountProbabilities;
            public int[] randomWildCountAwarded;
            public float[] randomWildColumnProbabilities;

            public Array2Dint normalSymbol = new Array2Dint();
            public Array2Dint specialSymbol = new Array2Dint();
            public Array2Dint ReelConfigSymbol = new Array2Dint();

            public Array2Dint splitDoubleSymbol = new Array2Dint();
            public Array2Dint splitTripleSymbol = new Array2Dint();
            /// <summary>
            /// Private serialized wrapper exposed as int[,] through GroupMemberCountPerReel.
            /// </summary>
            [SerializeField]
            private Array2Dint groupMemberCountPerReel = new Array2Dint();
            public SpecialMathData specialMathData;

            public int[,] GroupMemberCountPerReel
            {
                get
                {
                    return groupMemberCountPerReel.value;
                }

                set
                {
                    groupMemberCountPerReel.value = value;
                }
            }
        }

        /// <summary>
        /// Reward and probability arrays for special symbols, attached to a MathData set through
        /// specialMathData.
        /// </summary>
        [System.Serializable]
        public class SpecialMathData
        {
            public float[] specialSymbolProbabilities;
            public int[] specialSymbolCount;
            public float[] choosingProbabilties;
            public int[] freeSpinsRewarded;
            public float[] freeSpinsProbability;
            public float[] freeSpinsSymbolsProbability;
            public float[] cashRewarded;
            public float[] cashRewardedProbability;
            public bool[] fullWilds;
            public float[] multiplierRewarded;
            public float[] multiplierRewardedProbability;
        }
    }
}
