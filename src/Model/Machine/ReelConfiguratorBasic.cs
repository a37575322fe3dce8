/*
 * For every column, fills SlotMachine.reelConfiguration[i] through ReelConfigurationInitialSetup,
 * then shuffles the whole strip with that reel's random generator and runs RemoveAdjacentScatter
 * from index 0.
 */
using Game;
using UnityEngine;

namespace Model.Machine
{
    public class ReelConfiguratorBasic :ReelConfiguratorBase,IReelConfigurator
    {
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
            ShuffleArray(ref reel, randoms[reelNumber]);
            RemoveAdjacentScatter(ref reel, 0, reelNumber);
        }
    }
}
