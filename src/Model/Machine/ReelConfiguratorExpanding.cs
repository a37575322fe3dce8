/*
 * Builds each reel so that symbolCountForReel[0, reel] cells end up as symbol 0, each one set in
 * its own block of rowCount cells with ordinary symbols around it. ShuffleList shuffles everything
 * after that many leading entries and lays out a new strip in expReel, using 50 as a placeholder.
 * It fills the cells on both sides of each placeholder from the shuffled tail while skipping
 * scatter and bonus. It then spreads the skipped specials and the unused tail over the gaps, turns
 * the placeholders into 0 and copies the result back.
 */
using Game;
using UnityEngine;

namespace Model.Machine
{
    public class ReelConfiguratorExpanding : ReelConfiguratorBase, IReelConfigurator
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
            // Only indices from symbolCount onward are shuffled, so the leading symbolCount
            // entries stay where the initial setup put them; r later starts reading at that same
            // point.
            ShuffleArray(ref reel, SlotMachine.symbolCountForReel[0, reelNumber], randoms[reelNumber]);

            int symbolCount = SlotMachine.symbolCountForReel[0, reelNumber];
            RemoveAdjacentScatter(ref reel, symbolCount, reelNumber);

            int k = SlotMachine.rowCount - 1;
            int[] expReel = new int[reel.Length];
            int l = reel.Length;
            // n is the number of whole blocks of rowCount cells; e.g. rowCount 3 and 31 cells give
            // k = 2 and n = (31 - 1) / 3 = 10.
            int n = (l - l % (k + 1)) / (k + 1);            
            int r = symbolCount;
            for (int i = 0; i < symbolCount; i++)
            {
                // pick a random index from 0 to n
                int j = randoms[reelNumber].Next(0, n);
                // index is the last cell of block j; with k = 2 and j = 4 it is 14, and the inner
                // loop then fills 15 and 13, then 16 and 12.
                int index = j * (k + 1) + k;
                if (expReel[index] == 50)
                {
                    // A block that already holds a placeholder is redrawn without counting the
                    // pass, so placeholders land in distinct blocks and symbolCount has to be at
                    // most n for this loop to end.
                    --i;
                    continue;
                }
                expReel[index] = 50;
                for (int d = 1; d <= k; d++)
                {
                    // Cells after the placeholder wrap to the start of the strip; cells before it
                    // never go below j * (k + 1), so they need no wrap.
                    int posBehind = (index + d) % expReel.Length;
                    while (reel[r] == SlotMachine.scatterId || reel[r] == SlotMachine.bonusId)
                        r++;

                    if (expReel[posBehind] == 0)
                    {
                        expReel[posBehind] = reel[r];
                        r++;
                    }
                    int posFront = index - d;
                    while (reel[r] == SlotMachine.scatterId || reel[r] == SlotMachine.bonusId)
                        r++;
                    if (expReel[posFront] == 0)
                    {
                        expReel[posFront] = reel[r];
                        r++;
                    }
                }
            }
            int nextSpecialCell = 0;
            int nextFreeCell = 0;
            // Entries before r were consumed, except scatter and bonus (99 and 100). Those go into
            // the first free cell from nextSpecialCell, which jumps rowCount ahead to keep them apart.
            for (int i = symbolCount; i < expReel.Length; i++)
            {
                if (i <= r - 1)
                {
                    if (reel[i] == SlotMachine.scatterId || reel[i] == SlotMachine.bonusId)
                    {
                        for (int j = nextSpecialCell; j < expReel.Length; j++)
                        {
                            if (expReel[j] == 0)
                            {
                                expReel[j] = reel[i];
                                nextSpecialCell = j + SlotMachine.rowCount;
                                break;
                            }
                        }
                    }
                    continue;
                }
                else
                {
                    for (int j = nextFreeCell; j < expReel.Length; j++)
                    {
                        if (expReel[j] == 0)
                        {
                            expReel[j] = reel[i];
                            nextFreeCell = j + 1;
                            break;
                        }
                    }

                }
            }
            // Placeholders are written back as symbol 0 while the finished strip replaces the
            // caller's array contents.
            for (int i = 0; i < expReel.Length; i++)
            {
                if (expReel[i] == 50)
                    expReel[i] = 0;
                reel[i] = expReel[i];
            }
        }
    }
}
