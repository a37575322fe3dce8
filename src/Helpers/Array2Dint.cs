using System;
using UnityEngine;

namespace Helpers
{
    /// <summary>
    /// A 2-D int table an asset can hold: the size and the cells row by row. value hands out a copy,
    /// so a caller that edits its table (SlotMachine zeroing the scatter counts for rewarded free
    /// spins) never changes the math asset, which later setups read again.
    /// </summary>
    [Serializable]
    public class Array2Dint
    {
        [SerializeField]
        private int rows;
        [SerializeField]
        private int columns;
        [SerializeField]
        private int[] cells = new int[0];

        public int[,] value
        {
            get
            {
                int[,] table = new int[rows, columns];
                for (int row = 0; row < rows; row++)
                {
                    for (int column = 0; column < columns; column++)
                    {
                        table[row, column] = cells[row * columns + column];
                    }
                }
                return table;
            }
            set
            {
                rows = value.GetLength(0);
                columns = value.GetLength(1);
                cells = new int[rows * columns];
                for (int row = 0; row < rows; row++)
                {
                    for (int column = 0; column < columns; column++)
                    {
                        cells[row * columns + column] = value[row, column];
                    }
                }
            }
        }

        public int GetLength(int dimension)
        {
            return dimension == 0 ? rows : columns;
        }
    }
}
