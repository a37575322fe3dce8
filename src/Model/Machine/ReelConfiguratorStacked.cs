/*
 * Builds reels in which symbol 0 and the group symbols 1 to nGroupSymbols appear as stacked
 * blocks. ShuffleList shuffles each strip past a prefix of sum entries and runs
 * RemoveAdjacentScatter. It calls Remove once per counted copy of those symbols, with symbol 0
 * included only for group or nudge wilds. The copies then go back as blocks of
 * groupMemberCountPerReel at random indices. Nudge-wild blocks are steered off scatter and bonus
 * cells, group-wild blocks off cells holding 0, and group symbol j off cells holding ids up to j.
 */
using Game;
using UnityEngine;
using Game.SlotGame.Server;

namespace Model.Machine
{
    public class ReelConfiguratorStacked : ReelConfiguratorBase, IReelConfigurator
    {
        private int nGroupSymbols;
        private bool isGroupWild;
        private bool isNudgeWild;

        public ReelConfiguratorStacked(int _nGroupSymbols, bool _isGroupWild, bool _isNudgeWild)
        {
            this.nGroupSymbols = _nGroupSymbols;
            this.isGroupWild = _isGroupWild;
            this.isNudgeWild = _isNudgeWild;
        }
        public void ReelConfigurationSetup()
        {

            // change the reel
            for (int i = 0; i < SlotMachine.columnCount; i++)
            {
                ReelConfigurationInitialSetup(ref SlotMachine.reelConfiguration[i], i);
                ShuffleList(ref SlotMachine.reelConfiguration[i], i);
            }
        }
        public void ShuffleList(ref int[] reel, int reelNumber)
        {
            int j;
            int sum = 0;
            // Without group or nudge wilds, ShiftLeft runs once per row-0 count and row 0 stays
            // out of sum; otherwise row 0 joins the prefix. E.g. row counts 4, 3 and 6 with
            // nGroupSymbols 2 and a group wild give sum 13, so shuffling starts at index 13.
            if (!isGroupWild && !isNudgeWild)
            {
                //reorder the blank spaces to generate random reel
                for (j = 0; j < SlotMachine.symbolCountForReel[0, reelNumber]; j++)
                    ShiftLeft(ref reel);
            }
            else
                sum += SlotMachine.symbolCountForReel[0, reelNumber];

            for (j = 1; j <= nGroupSymbols; j++)
                sum += SlotMachine.symbolCountForReel[j, reelNumber];

            //regenerate the reel by shuffling
            ShuffleArray(ref reel, sum, randoms[reelNumber]);

            RemoveAdjacentScatter(ref reel, sum, reelNumber);
            if (isGroupWild || isNudgeWild)
            {
                for (j = 0; j < SlotMachine.symbolCountForReel[0, reelNumber]; j++)
                {
                    Remove(ref reel, 0);
                }
            }
            for (j = 1; j <= nGroupSymbols; j++)
            {
                for (int k = 0; k < SlotMachine.symbolCountForReel[j, reelNumber]; k++)
                {
                    Remove(ref reel, j);
                }
            }
            if (isNudgeWild)
            {

                // Integer division drops the remainder: 7 copies in groups of 3 give 2 blocks, so
                // 6 copies go back although Remove was called 7 times.
                int groupCount = SlotMachine.symbolCountForReel[0, reelNumber] / SlotMachine.groupMemberCountPerReel[0, reelNumber];
                // distributing each individual group symbols
                int i = 0;
                while (i < groupCount)
                {
                    int index = randoms[reelNumber].Next(0, reel.Length);
                    bool retry = false;
                    // position check
                    for (int k = 0; k < SlotMachine.rowCount; k++)
                    {
                        int pos = index + k;
                        if (pos >= reel.Length)
                        {
                            pos -= reel.Length;
                        }
                        if (reel[pos] == SlotMachine.scatterId || reel[pos] == SlotMachine.bonusId)
                        {
                            index--;
                            if (index < 0) { retry = true; break; }
                        }
                        pos = index - k;
                        if (pos < 0)
                        {
                            pos += reel.Length;
                        }
                        if (reel[pos] == SlotMachine.scatterId || reel[pos] == SlotMachine.bonusId)
                        {
                            index++;
                            if (index == reel.Length)
                            { retry = true; break; }
                        }
                    }
                    if (retry)
                        continue;
                    // Every copy of one block is inserted at the same index.
                    for (int k = 0; k < SlotMachine.groupMemberCountPerReel[0, reelNumber]; k++)
                        Insert(ref reel, index, 0);
                    i++;
                }
            }
            if (isGroupWild)
            {
                // number of blocks
                int groupCount = SlotMachine.symbolCountForReel[0, reelNumber] / SlotMachine.groupMemberCountPerReel[0, reelNumber];

                // distributing each individual group symbols
                int i = 0;
                while (i < groupCount)
                {
                    // index for stack position
                    int index = randoms[reelNumber].Next(0, reel.Length);

                    // position check
                    while (reel[index] == 0)
                    {
                        index++;
                        if (index == reel.Length)
                        { index = randoms[reelNumber].Next(0, reel.Length); }
                    }
                    for (int k = 0; k < SlotMachine.groupMemberCountPerReel[0, reelNumber]; k++)
                        Insert(ref reel, index, 0);
                    i++;
                }
            }

            // distributing to the specific gallery groups
            for (j = 1; j <= nGroupSymbols; j++)
            {
                // number of blocks
                int groupCount = SlotMachine.symbolCountForReel[j, reelNumber] / SlotMachine.groupMemberCountPerReel[j, reelNumber];

                // distributing each individual group symbols
                int i = 0;
                while (i < groupCount)
                {
                    // index for stack position
                    int index = randoms[reelNumber].Next(0, reel.Length);

                    // position check
                    while (reel[index] <= j)
                    {
                        index++;
                        if (index == reel.Length)
                        { index = randoms[reelNumber].Next(0, reel.Length); }
                    }
                    for (int k = 0; k < SlotMachine.groupMemberCountPerReel[j, reelNumber]; k++)
                        Insert(ref reel, index, j);
                    i++;
                }
            }
        }
    }
}
