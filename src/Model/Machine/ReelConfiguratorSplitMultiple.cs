/*
 * Builds each reel with split symbols written first. The double and triple tables give, per row
 * and column, how many copies to write. ReelConfigurationInitialSetup is then called with the
 * count written so far as its offset, and the whole strip is shuffled and passed to
 * RemoveAdjacentScatter from index 0.
 */
using Game;
using UnityEngine;

namespace Model.Machine
{
    public class ReelConfiguratorSplitMultiple : ReelConfiguratorBase,IReelConfigurator
    {
        int[,] splitDouble;
        int[,] splitTriple;

        public ReelConfiguratorSplitMultiple(int[,] iSplitDouble, int[,] iSplitTriple) : base(iSplitDouble, iSplitTriple)
        {
            this.splitDouble = iSplitDouble;
            this.splitTriple = iSplitTriple;
        }
        public void ReelConfigurationSetup()
        {
            // change the reel
            for (int i = 0; i < SlotMachine.columnCount; i++)
            {
                ReelConfigurationSplitInitialSetup(ref SlotMachine.reelConfiguration[i], i);
                ShuffleList(ref SlotMachine.reelConfiguration[i], i);
            }
        }

        protected void ReelConfigurationSplitInitialSetup(ref int[] reel, int ColumnNumber)
        {
            int offset = 0;
            for (int k = 0; k < splitDouble.GetLength(0); k++)
            {
                for (int j = 0; j < splitDouble[k, ColumnNumber]; j++)
                {
                    // Row k of a table becomes id base + k; e.g. double counts 2 and 1 in this
                    // column write 1100, 1100, 1101 and leave offset at 3, where the triple ids
                    // start.
                    reel[offset++] = k + SlotMachine.splitIdDouble;
                }
            }
            for (int k = 0; k < splitTriple.GetLength(0); k++)
            {
                for (int j = 0; j < splitTriple[k, ColumnNumber]; j++)
                {
                    reel[offset++] = k + SlotMachine.splitIdTriple;
                }
            }
            ReelConfigurationInitialSetup(ref reel, ColumnNumber, offset);
        }

        public void ShuffleList(ref int[] reel, int reelNumber)
        {
            ShuffleArray(ref reel, randoms[reelNumber]);
            RemoveAdjacentScatter(ref reel, 0, reelNumber);
        }
    }
}
