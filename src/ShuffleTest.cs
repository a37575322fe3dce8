/*
 * Builds one reel strip of symbol ids for columnNumber and rearranges it when the Shuffle button
 * is pressed. ReSetupArray lays ids out in order from the count tables. shuffleList then shuffles
 * everything after a fixed prefix and respaces the special ids through RemoveAdjacentScatter. It
 * then strips id 0 (when isNudgeWild or isGroupWild is set) and the group ids, and reinserts them
 * at random in blocks sized by groupMemberCountPerReel. shuffleList reads its counts from
 * columnNumber, so the list passed in must have been built for that column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShuffleTest : MonoBehaviour
{
    public int nGroupSymbols;
    public bool isGroupWild;
    public bool isNudgeWild;
    int[,] groupMemberCountPerReel;
    /// <summary>
    /// Indexed [symbol id, reel]: row i is how many copies of id i go on each reel, so with eleven
    /// rows the ids run 0 to 10.
    /// </summary>
    public int[,] symbolCountForReel;
    /// <summary>
    /// Indexed [kind, reel]: rows 0, 1 and 2 add ids 99, 100 and 101.
    /// </summary>
    public int[,] specialSymbolCount;

    public List<int> reel;
    public int columnNumber;
    /// <summary>
    /// Used both as the spacing between reinserted specials and as the window checked around a
    /// nudge wild.
    /// </summary>
    public int rowCount;

    // Use this for initialization
    void Start()
    {
        Initialize();
      
    }

    void Initialize()
    {
        symbolCountForReel = new int[,] {
			{2,6,1,1,2},
			{3,3,3,3,3},
			{3,3,3,3,3},
			{3,3,3,6,3},
			{6,3,6,3,3},
			{6,3,6,3,9},
			{7,7,8,7,7},
			{8,9,6,7,6},
			{8,9,8,7,8},
			{8,9,8,8,8},
			{7,9,10,9,9}
		};

        specialSymbolCount = new int[,] {
			{0,5,6,6,0},
			{0,0,0,0,0},
			{3,3,3,3,2}
		};

        // Each entry is the block size a grouped symbol is reinserted in; it must divide the
        // matching count, since the division below drops any remainder. A block of one puts the
        // symbol back singly, as the wilds of reels 0, 2, 3 and 4 go.
        groupMemberCountPerReel = new int[,] {
			{1,3,1,1,1},
			{3,3,3,3,3},
			{3,3,3,3,3},
			{3,3,3,3,3},
			{3,3,3,3,3},
			{3,3,3,3,3}
		};
    }
    
    

    void ReSetupArray(ref List<int> reel ,int ColumnNumber)
    {
        reel.Clear();
        // Lays out every copy of id 0, then of 1 and so on, then the specials; column 0 gives 61
        // ordinary ids followed by three 101s.
        int nSymbols = symbolCountForReel.GetLength(0);
        for (int i = 0; i < nSymbols; i++)
        {
            for (int j = 0; j < symbolCountForReel[i, ColumnNumber]; j++)
            {
                reel.Add(i);
            }
        }

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < specialSymbolCount[i, ColumnNumber]; j++)
            {
                reel.Add(99 + i);
            }
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 50, 50), "Shuffle"))
        {
            ReSetupArray(ref reel , columnNumber);
            shuffleList(ref reel);
        }
        
        if (GUI.Button(new Rect(0, 50, 50, 50), "Reset"))
        {
            ReSetupArray(ref reel , columnNumber);
        }
    }
	
    public void shuffleList(ref List<int> reel)
    {
        // Without either wild mode, rotating left once per copy of id 0 moves the leading 0s to
        // the end, into the shuffled part; with a wild mode they stay in front and listLimit
        // counts them. The group ids come next in the list, so listLimit ends up just past them.
        int listLimit = 0;

        //randomly shuffle wild or low symbol
        if (!isGroupWild && !isNudgeWild)
        {
            for (int i = 0; i < symbolCountForReel[0, columnNumber]; i++)
            {
                ShiftLeft(reel);
            }
        }
        else
        {
            listLimit += symbolCountForReel[0, columnNumber];
        }

        //randomly shuffle the group member to omit the shape of group together
        for (int i = 1; i <= nGroupSymbols; i++)
        {
            listLimit += symbolCountForReel[i, columnNumber];
        }

        //shuffling
        System.Random srnd = new System.Random();
        // Fisher–Yates over positions listLimit to the end only: each step swaps cell i-1 with a
        // random cell in [listLimit, i), leaving the prefix in order. Example: a wild mode on
        // column 1 with nGroupSymbols 1 gives listLimit = 6 + 3 = 9.
        for (int i = (reel.Count); i > listLimit; i--)
        {
            int randomCell = srnd.Next(listLimit, i);
            int tempCell = reel[randomCell];
            reel[randomCell] = reel[i - 1]; // i  - 1 = last element
            reel[i - 1] = tempCell;
        }
        
        //remove special scatter arrangement
        RemoveAdjacentScatter(ref reel, listLimit);

        //remove all shuffled item
        if (isGroupWild || isNudgeWild)
        {
            // List.Remove drops the first match each time, so removing as many copies as were
            // added strips every one of that id before the blocks go back.
            for (int i = 0; i < symbolCountForReel[0, columnNumber]; i++)
            {
                reel.Remove(0);
            }
        }
        
        for (int i = 1; i <= nGroupSymbols; i++)
        {
            for (int j = 0; j < symbolCountForReel[i, columnNumber]; j++)
            {
                reel.Remove(i);
            }
        }
        
        //randomj add symbol back to list
        if (isNudgeWild)
        {
            // With six of symbol 0 and blocks of three this gives two blocks.
            int nNudgeSymbolCount = (symbolCountForReel[0, columnNumber] / groupMemberCountPerReel[0, columnNumber]);

            for (int i = 0; i < nNudgeSymbolCount; i++)
            {
                // Next excludes reel.Count, so a block is never added at the very end.
                int insertPos = srnd.Next(0, reel.Count);
                bool retry = false;

                // For each offset j in a rowCount window, a special j cells ahead (wrapping round)
                // moves the insert point back one, and a special j cells behind (wrapping round)
                // moves it forward one; stepping past either end discards the draw.
                for (int j = 0; j < rowCount; j++)
                {
                    int offsetValue = insertPos + j;
                    if (offsetValue >= reel.Count)
                    {
                        offsetValue -= reel.Count;
                    }

                    if (reel[offsetValue] == 99 
                        || reel[offsetValue] == 100
                        || reel[offsetValue] == 101)
                    {
                        insertPos--;

                        if (insertPos < 0)
                        {
                            retry = true;
                            break;
                        }
                    }

                    offsetValue = insertPos - j;
                    if (offsetValue < 0)
                    {
                        offsetValue += reel.Count;
                    }

                    if (reel[offsetValue] == 99 
                        || reel[offsetValue] == 100
                        || reel[offsetValue] == 101)
                    {
                        insertPos++;

                        if (insertPos >= reel.Count)
                        {
                            retry = true;
                            break;
                        }
                    }
                }

                if (retry)
                {
                    // Decrementing before continue repeats this block with a fresh draw; the
                    // retries below work the same way.
                    i--;
                    continue;
                }

                for (int j = 0; j < groupMemberCountPerReel[0, columnNumber]; j++)
                {
                    reel.Insert(insertPos, 0);
                }
            }
        }
        else if (isGroupWild)
        {
            int nWildSymbolCount = (symbolCountForReel[0, columnNumber] / groupMemberCountPerReel[0, columnNumber]);

            for (int i = 0; i < nWildSymbolCount; i++)
            {
                int insertPos = srnd.Next(0, reel.Count);
                bool retry = false;

                // Stepping past 0s puts the block in front of a non-zero cell, so it never splits
                // an earlier block of 0s; running off the end draws again.
                while (reel[insertPos] == 0)
                {
                    insertPos++;
                    if (insertPos >= reel.Count)
                    {
                        retry = true;
                        break;
                    }
                }

                if (retry)
                {
                    i--;
                    continue;
                }
                
                for (int j = 0; j < groupMemberCountPerReel[0, columnNumber]; j++)
                {
                    reel.Insert(insertPos, 0);
                }
            }
        }


        for (int i = 1; i <= nGroupSymbols; i++)
        {
            // Ids are placed in ascending order and each block goes in front of a cell with a
            // higher id, so it never splits a block of 0 or of any id placed before it.
            int nSymbolCount = (symbolCountForReel[i, columnNumber] / groupMemberCountPerReel[i, columnNumber]);

            for (int j = 0; j < nSymbolCount; j++)
            {
                int insertPos = srnd.Next(0, reel.Count);
                bool retry = false;

                while (reel[insertPos] <= i)
                {
                    insertPos++;
                    if (insertPos >= reel.Count)
                    {
                        retry = true;
                        break;
                    }
                }

                if (retry)
                {
                    j--;
                    continue;
                }

                for (int k = 0; k < groupMemberCountPerReel[i, columnNumber]; k++)
                {
                    reel.Insert(insertPos, i);
                }
            }
        }
    }

    protected void RemoveAdjacentScatter(ref List<int> tempReel, int startIndex)
    {
        // Kept so later runs can start over from the original index.
        int index = startIndex;

        // All specials are pulled out, then reinserted every rowCount cells from startIndex: 99s,
        // then 101s, then 100s, each run continuing from where the last stopped. Example:
        // startIndex 9, rowCount 3, two 99s land at 9 and 12 and the next run starts at 15.
        tempReel.RemoveAll(ContainsScatter);
        tempReel.RemoveAll(ContainsBonus);
        tempReel.RemoveAll(ContainsStar);

        for (int i = 0; i < specialSymbolCount[0, columnNumber]; i++)
        {
            tempReel.Insert(startIndex, 99);
            startIndex += rowCount;
        }

        // Starts again from the original index when the previous run ended on or past the last element.
        if (startIndex >= tempReel.Count - 1)
        {
            startIndex = index;
        }

        for (int i = 0; i < specialSymbolCount[2, columnNumber]; i++)
        {
            tempReel.Insert(startIndex, 101);
            startIndex += rowCount;
        }

        if (startIndex >= tempReel.Count - 1)
        {
            startIndex = index;
        }

        for (int i = 0; i < specialSymbolCount[1, columnNumber]; i++)
        {
            tempReel.Insert(startIndex, 100);
            startIndex += rowCount;
        }
    }

    bool ContainsScatter(int x)
    {
        return x == 99;
    }
    
    
    bool ContainsBonus(int x)
    {
        return x == 101;
    }
    
    bool ContainsStar(int x)
    {
        return x == 100;
    }

    protected void ShiftLeft(List<int> array)
    {
        // Rotates one place left, moving the first element to the end; the list must not be empty.
        int temp = array[0];
        for (int i = 0; i < array.Count - 1; i++)
        {
            array[i] = array[i + 1];
        }
        array[array.Count - 1] = temp;
    }
}
