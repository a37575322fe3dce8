using System;

namespace Model.Machine
{
    /// <summary>
    /// The outcome of one spin. A fresh spin stops every reel strip at a random place and shows
    /// rowCount cells from there; a cascade step drops the cells that survived the last win and
    /// fills the column from the top with new cells marked removedSymbolsId + symbol. The grid goes
    /// to spinOutcomeSymbols and is mapped onto the paylines for the matchers.
    /// </summary>
    public class SpinOutcomeBase : SlotMachineBase, ISpinOutcome
    {
        private Network.Data.MathModelServerData.MathData mathData;
        private bool expandingWild;
        private System.Random random = new System.Random((int)DateTime.Now.Ticks);

        /// <summary>
        /// The model's full-wild columns become the sticky wild columns, which the reels and the
        /// pool cover with wild overlays.
        /// </summary>
        public SpinOutcomeBase(Network.Data.MathModelServerData data, int modelNumber)
        {
            mathData = data[modelNumber];
            expandingWild = mathData.hasExpandingWild || mathData.hasConditionalExpandingWild;

            bool[] fullWilds = mathData.specialMathData != null ? mathData.specialMathData.fullWilds : null;
            stickyWildColumn = null;
            if (fullWilds != null && Array.IndexOf(fullWilds, true) >= 0)
            {
                stickyWildColumn = new bool[columnCount];
                for (int column = 0; column < columnCount && column < fullWilds.Length; column++)
                {
                    stickyWildColumn[column] = fullWilds[column];
                }
            }
        }

        public int[,] GetPaylinesCurrentSpin()
        {
            int[,] grid;
            bool drawn = false;
            if (isCascading && cascading_loadSymboloutcome && cascading_freespinsEntrySymbolOutcome != null)
            {
                // Back to the grid saved when free spins were won inside a cascade.
                grid = new int[rowCount, columnCount];
                for (int cell = 0; cell < grid.Length; cell++)
                {
                    grid[cell % rowCount, cell / rowCount] = cascading_freespinsEntrySymbolOutcome[cell];
                }
            }
            else if (isCascading && !freshSpin && spinOutcomeSymbols != null)
            {
                grid = GetCascadeGrid();
            }
            else
            {
                grid = new int[rowCount, columnCount];
                for (int column = 0; column < columnCount; column++)
                {
                    int[] reel = reelConfiguration[column];
                    int stop = random.Next(reel.Length);
                    for (int row = 0; row < rowCount; row++)
                    {
                        grid[row, column] = reel[(stop + row) % reel.Length];
                    }
                }
                drawn = true;
            }
            SetStickyWilds(grid);
            if (drawn)
                AddRandomWilds(grid);

            if (isCascading && !cascading_stopSavingSymboloutcome)
            {
                cascading_freespinsEntrySymbolOutcome = new int[grid.Length];
                for (int cell = 0; cell < grid.Length; cell++)
                {
                    cascading_freespinsEntrySymbolOutcome[cell] = grid[cell % rowCount, cell / rowCount];
                }
            }

            spinOutcomeSymbols = grid;
            return GetSpinOutcomePaylines(grid);
        }

        /// <summary>
        /// Maps a [row, column] grid onto the paylines, [payline, column]; grid cell g of a payline
        /// is row g % rowCount of column g / rowCount. Cells are read as the matchers see them:
        /// new cascade cells as their symbol, random wilds, sticky columns and columns holding an
        /// expanding wild as wild 0. For all-ways machines the left suffix tree gets the same
        /// symbols in its nodes.
        /// </summary>
        public int[,] GetSpinOutcomePaylines(int[,] grid)
        {
            int[] cells = new int[rowCount * columnCount];
            for (int column = 0; column < columnCount; column++)
            {
                bool expands = false;
                for (int row = 0; row < rowCount; row++)
                {
                    int symbol = grid[row, column];
                    if (symbol >= removedSymbolsId)
                        symbol -= removedSymbolsId;
                    if ((symbol >= randomWildId && symbol <= randomWildId + nSymbols) ||
                        (stickyWildColumn != null && stickyWildColumn[column]))
                        symbol = 0;
                    expands |= expandingWild && symbol == 0;
                    cells[column * rowCount + row] = symbol;
                }
                if (expands)
                {
                    for (int row = 0; row < rowCount; row++)
                    {
                        cells[column * rowCount + row] = 0;
                    }
                }
            }

            int[,] paylines = new int[paylineCount, columnCount];
            for (int payline = 0; payline < paylineCount; payline++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    paylines[payline, column] = cells[paylineGroup[payline, column]];
                }
            }

            if (allPaylines && leftSuffixTree != null)
            {
                // Node 0 is the root and has no cell.
                for (int node = 1; node < leftSuffixTree.Count; node++)
                {
                    leftSuffixTree[node].value = cells[leftSuffixTree[node].reelIndex];
                }
            }
            return paylines;
        }

        /// <summary>
        /// The cells of the last win (matchData still holds it) leave; the others fall to the
        /// bottom of their column in order, and new cells from the reel strip fill the top.
        /// </summary>
        private int[,] GetCascadeGrid()
        {
            bool[,] matched = new bool[rowCount, columnCount];
            foreach (MatchingData data in matchData)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    if (data.matching.Get(column))
                    {
                        int cell = paylineGroup[data.paylineNumber, column];
                        matched[cell % rowCount, cell / rowCount] = true;
                    }
                }
            }

            int[,] grid = new int[rowCount, columnCount];
            for (int column = 0; column < columnCount; column++)
            {
                int target = rowCount - 1;
                for (int row = rowCount - 1; row >= 0; row--)
                {
                    if (!matched[row, column])
                    {
                        int symbol = spinOutcomeSymbols[row, column];
                        grid[target--, column] = symbol >= removedSymbolsId ? symbol - removedSymbolsId : symbol;
                    }
                }
                int[] reel = reelConfiguration[column];
                int stop = random.Next(reel.Length);
                for (int row = target; row >= 0; row--)
                {
                    grid[row, column] = removedSymbolsId + reel[(stop + row) % reel.Length];
                }
            }
            return grid;
        }

        /// <summary>
        /// Every cell of a sticky column is wild; a new cascade cell keeps its mark.
        /// </summary>
        private void SetStickyWilds(int[,] grid)
        {
            if (stickyWildColumn == null)
                return;
            for (int column = 0; column < columnCount; column++)
            {
                if (!stickyWildColumn[column])
                    continue;
                for (int row = 0; row < rowCount; row++)
                {
                    grid[row, column] = grid[row, column] >= removedSymbolsId ? removedSymbolsId : 0;
                }
            }
        }

        /// <summary>
        /// Draws how many random wilds the spin gets, then for each a column by its probability and
        /// a random row still showing a paying symbol s, which becomes randomWildId + s: shown as s,
        /// then turned wild by the random-wild animation.
        /// </summary>
        private void AddRandomWilds(int[,] grid)
        {
            if (!mathData.hasRandomWild || mathData.randomWildCountProbabilities == null)
                return;

            int count = 0;
            float draw = random.Next(1, 101) * .01f;
            float sum = 0;
            for (int i = 0; i < mathData.randomWildCountProbabilities.Length; i++)
            {
                sum += mathData.randomWildCountProbabilities[i];
                if (draw <= sum)
                {
                    count = mathData.randomWildCountAwarded[i];
                    break;
                }
            }

            for (int wild = 0; wild < count; wild++)
            {
                int column = -1;
                draw = random.Next(1, 101) * .01f;
                sum = 0;
                for (int i = 0; i < mathData.randomWildColumnProbabilities.Length && i < columnCount; i++)
                {
                    sum += mathData.randomWildColumnProbabilities[i];
                    if (draw <= sum)
                    {
                        column = i;
                        break;
                    }
                }
                if (column == -1)
                    continue;

                int firstRow = random.Next(rowCount);
                for (int k = 0; k < rowCount; k++)
                {
                    int row = (firstRow + k) % rowCount;
                    int symbol = grid[row, column];
                    if (symbol > 0 && symbol < nSymbols)
                    {
                        grid[row, column] = randomWildId + symbol;
                        break;
                    }
                }
            }
        }
    }
}
