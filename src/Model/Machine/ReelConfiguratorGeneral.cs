/*
 * Fills every reel from the table given to the constructor without shuffling: ShuffleList is
 * empty, so each strip keeps the order ReelConfigurationInitialSetup writes from reelConfigArray.
 */
using Game;
using UnityEngine;
using Model.Machine;

namespace Model.Machine
{
    public class ReelConfiguratorGeneral : ReelConfiguratorBase , IReelConfigurator
    {
        /// <summary>
        /// This initializer reads SlotMachine.currentMathData, so that must be set before
        /// construction.
        /// </summary>
        private int[,] reelConfigArray = new int[SlotMachine.currentMathData.ReelConfigSymbol.GetLength(0), SlotMachine.currentMathData.ReelConfigSymbol.GetLength(1)];

        public ReelConfiguratorGeneral(int[,] reelConfigSymbols)
        {          
            this.reelConfigArray = reelConfigSymbols;
        }
        public void ReelConfigurationSetup()
        {

            // change the reel
            for (int i = 0; i < SlotMachine.columnCount; i++)
            {
                ReelConfigurationInitialSetup(ref SlotMachine.reelConfiguration[i], i, reelConfigArray);
            }
        }
        public void ShuffleList(ref int[] reel, int reelNumber)
        {
        }
    }
}
