/*
 * Holds the shared static state of the slot math, which SlotMachine.Setup fills and the reel
 * configurators and spin code read: symbol id constants, reel strips, match results, grid size,
 * per-reel symbol counts, free-spin counters and cascade flags. Several free-spin properties also
 * write each new value to EconomyManager.saveData. ResetStatics returns much of this state to its
 * start values. The shuffle helpers reorder reels in place with Fisher–Yates swaps and can leave a
 * leading prefix untouched. MatchingData records, for one payline, which columns matched and how
 * many.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using System;
using System.Collections;

namespace Model.Machine
{
    public class SlotMachineBase 
    {
        /// <summary>
        /// Reserved symbol ids; the split ids act as bases to which ReelConfiguratorSplitMultiple
        /// adds a row index, e.g. double row 2 becomes 1102.
        /// </summary>
        public const int removedSymbolsId = 5000;
        public const int scatterId = 99;
        public const int bonusId = 100;
        public const int bonusId2 = 101;
        public const int specialSymbolId = 102;
        public const int splitSymbolId = 103;
        public const int randomWildId = 1000;
        public const int xpSymbolId = 999;
        public const int splitIdDouble = 1100;
        public const int splitIdTriple = 1200;
        public const int splitIdQuad = 1300;
        /// <summary>
        /// One strip per column, written in place by the reel configurators at Setup and on every
        /// spin.
        /// </summary>
        public static int[][] reelConfiguration;
        public static BetterList<MatchingData> matchData = new BetterList<MatchingData>();
        public static BetterList<TreeNode> leftSuffixTree;
        public static BetterList<TreeNode> rightSuffixTree;
        public static int paylineCount;
        public static int[,] paylineGroup;
        protected static bool allPaylines;
        public static MatchDirection matchDirection;
        static long freespinWinnedCoins;
        /// <summary>
        /// Holds the scripted grid SlotMachine sets before GetCheatPaylines; ResetStatics sets it
        /// back to null.
        /// </summary>
        public static int[,] spinOutcomeSymbols { get; protected set; }
        public static int rowCount { get; protected set; }
        public static int columnCount { get; protected set; }
        public static bool AllPaylines { get { return allPaylines; } }
        public static int[,] PaylineGroup { get { return paylineGroup; } }
        static int currentFreeSpins;
        static int totalFreeSpins;
        static int multiplierPirate = 1;
        static int multiplier = 1;
        public static bool hasRandomWild;
        public static bool hasSplitSymbols;
        public static int[,] symbolCountForReel { get; protected set; }
        public static int[,] specialSymbolCount { get; protected set; }
        public static int nSymbols { get; protected set; }
        public static int[,] groupMemberCountPerReel { get; protected set; }
        public static bool[] individualGroup { get; protected set; }
        public static bool isCascading { get; protected set; }
        public static int[] rowCountirregular { get; set; }
        public static int leftXpSymbols = 0;
        public static int specialSymbolLeft = 0;
        public static int externalScatterLeft = 0;
        /// <summary>
        /// This property, Multiplier, CurrentFreeSpins and freeSpinCount also store each new value
        /// in EconomyManager.saveData; MultiplierPirate keeps its value only in memory.
        /// </summary>
        public static long FreeSpinWinnedCoins
        {
            get
            {
                return freespinWinnedCoins;
            }
            set
            {
                freespinWinnedCoins = value;
                EconomyManager.saveData.freeSpinsWinnedCoins = value;
            }
        }
        public static int MultiplierPirate
        {
            get
            {
                return multiplierPirate;
            }
            set
            {
                multiplierPirate = value;
            }
        }
        public static int Multiplier
        {
            get
            {
                return multiplier;
            }
            set
            {
                multiplier = value;
                EconomyManager.saveData.freeSpinMultiplier = value;
            }
        }
        public static int CurrentFreeSpins
        {
            get
            {
                return currentFreeSpins;
            }
            set
            {
                currentFreeSpins = value;
                EconomyManager.saveData.currentFreeSpins = value;
            }
        }
        /// <summary>
        /// Reads and writes totalFreeSpins under a different name.
        /// </summary>
        public static int freeSpinCount
        {
            get
            {
                return totalFreeSpins;
            }
            set
            {
                totalFreeSpins = value;
                EconomyManager.saveData.totalFreeSpins = value;
            }
        }
        public static bool isIrregular { get; protected set; }
        public static bool freshSpin { get; set; }

        public static WinCelebration winCelebration = WinCelebration.NormalWin;

        public static long winCoin;

        /// <summary>
        /// Alias for the winCoin field.
        /// </summary>
        public static long winnedCoins
        {
            get { return winCoin; }
            set { winCoin = value; }
        }

        public static int freeSpinWinnedCount { get; set; }

        public static bool cascading_freespinsPlaying = false;
        public static bool cascading_stopSavingSymboloutcome = false;
        /// <summary>
        /// When set, SlotMachine skips the payout calculation after producing an outcome.
        /// </summary>
        public static bool cascading_loadSymboloutcome = false;
        public static int[] cascading_freespinsEntrySymbolOutcome;

        public static int minBonusSymbols { get; protected set; }
        public static bool miniGameWinned { get; set; }
        public static bool minigame2Winned { get; set; }
        public static int xpSymbolWinned { get; set; }
        public static bool[] stickyWildColumn = null;
        public static Vector2 startIdxandNColsMatched;
        public static bool splitExists = false;
        public static Network.Data.MathModelServerData.MathData currentMathData;
        /// <summary>
        /// Returns shared state to start values, including the command queue and the level-up flag.
        /// The property setters used here also write 0 or 1 into EconomyManager.saveData. rowCount,
        /// the symbol counts and the payline data keep their values until the next Setup.
        /// </summary>
        public static void ResetStatics()
        {
            CommandQueue.queue.Clear();
            CommandQueue.isRunning = false;
            LevelHandler.LevelUpped = false;
            currentMathData = null;
            winCelebration = WinCelebration.NormalWin;
            splitExists = false;
            stickyWildColumn = null;
            minigame2Winned = false;
            xpSymbolWinned = 0;
            miniGameWinned = false;
            SlotMachineBase.winnedCoins = 0L;
            CurrentFreeSpins = 0;
            freeSpinCount = 0;
            totalFreeSpins = 0;
            Multiplier = 1;
            FreeSpinWinnedCoins = 0;
            freeSpinWinnedCount = 0;
            cascading_freespinsPlaying = false;
            cascading_stopSavingSymboloutcome = false;
            cascading_loadSymboloutcome = false;
            cascading_freespinsEntrySymbolOutcome = null;
            reelConfiguration = null;
            spinOutcomeSymbols = null;
            matchData.Clear();            
        }
        /// <summary>
        /// Fisher–Yates shuffle with a new System.Random on each call; it reorders the given array
        /// in place and returns that same array.
        /// </summary>
        public static int[] ShuffleArray(int[] iArray)
        {
            System.Random rand = new System.Random();
            for (int i = iArray.Length; i > 0; i--)
            {
                int j = rand.Next(0, i);
                int temp = iArray[j];
                iArray[j] = iArray[i - 1];
                iArray[i - 1] = temp;
            }

            return iArray;
        }
        /// <summary>
        /// Same swap loop, driven by the caller's generator instead of a new one.
        /// </summary>
        public void ShuffleArray(ref int[] iArray, System.Random randomGenerator)
        {
            for (int i = iArray.Length; i > 0; i--)
            {
                int j = randomGenerator.Next(0, i);
                int temp = iArray[j];
                iArray[j] = iArray[i - 1];
                iArray[i - 1] = temp;
            }
        }
        /// <summary>
        /// Shuffles only indices startIndex to Length - 1. E.g. with Length 5 and startIndex 2: i =
        /// 5 swaps index 4 with one of 2 to 4, i = 4 swaps 3 with 2 or 3, and i = 3 swaps 2 with
        /// itself. Indices 0 and 1 never move.
        /// </summary>
        public void ShuffleArray(ref int[] iArray, int startIndex, System.Random randomGenerator)
        {
            for (int i = iArray.Length; i > startIndex; i--)
            {
                int j = randomGenerator.Next(startIndex, i);
                int temp = iArray[j];
                iArray[j] = iArray[i - 1];
                iArray[i - 1] = temp;
            }
        }

        /// <summary>
        /// List counterparts of the two instance array shuffles, with the same index ranges.
        /// </summary>
        public void ShuffleList(ref List<int> reel, System.Random randomGenerator)
        {
            for (int i = reel.Count; i > 0; i--)
            {
                int j = randomGenerator.Next(0, i);
                int temp = reel[j];
                reel[j] = reel[i - 1];
                reel[i - 1] = temp;
            }
        }
        public void ShuffleList(ref List<int> reel, int startIndex, System.Random randomGenerator)
        {
            for (int i = reel.Count; i > startIndex; i--)
            {
                int j = randomGenerator.Next(startIndex, i);
                int temp = reel[j];
                reel[j] = reel[i - 1];
                reel[i - 1] = temp;
            }
        }
        /// <summary>
        /// Sets one row of specialSymbolCount to val in every column; SlotMachine.Setup uses it to
        /// zero row 0.
        /// </summary>
        public void ResetSpecialSymbolFrequency(int row, int val)
        {
            for (int i = 0; i < columnCount; i++)
            {
                specialSymbolCount[row, i] = val;
            }
        }
        /// <summary>
        /// colLimit -1 means all columns; any other value sets only the first colLimit columns.
        /// </summary>
        public void ResetSymbolFrequency(int row, int val, int colLimit = -1)
        {
            if (colLimit == -1)
                colLimit = columnCount;
            for (int i = 0; i < colLimit; i++)
            {
                symbolCountForReel[row, i] = val;
            }
        }
    }
    /// <summary>
    /// One payline's match result: a bit per column and a count of matched columns.
    /// </summary>
    public class MatchingData
    {
        public int paylineNumber;
        public BitArray matching;
        public int matchedSymbolCount;
        public MatchingData(int paylineIndex, int columnCount)
        {
            this.paylineNumber = paylineIndex;
            this.matching = new BitArray(columnCount, false);
        }
        /// <summary>
        /// matchedSymbolCount starts at the number of true entries, e.g. {true, true, false} gives
        /// 2.
        /// </summary>
        public MatchingData(int paylineIndex, bool[] matchingArray)
        {
            this.paylineNumber = paylineIndex;
            this.matching = new BitArray(matchingArray);
            foreach (bool val in matchingArray)
                if (val)
                    matchedSymbolCount++;
        }
        /// <summary>
        /// The count goes up on every call with true, even for a column already set, and does not
        /// go down when val is false.
        /// </summary>
        public void SetMatchedSymbol(int i, bool val)
        {
            if(val)
                matchedSymbolCount++;
            this.matching.Set(i, val);
        }
    }
}
