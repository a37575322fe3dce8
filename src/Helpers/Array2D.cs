using System;
using UnityEngine;

namespace Helpers
{
    /// <summary>
    /// A 2-D table an asset can hold: the size and the cells row by row. value hands out a copy, so
    /// a caller that edits its table (SlotMachine zeroing the scatter counts for rewarded free spins)
    /// never changes the math asset, which later setups read again.
    /// </summary>
    [Serializable]
    public class Array2D<T>
    {
        [SerializeField]
        protected int rows;
        [SerializeField]
        protected int columns;
        [SerializeField]
        protected T[] cells = new T[0];

        public T[,] value
        {
            get
            {
                T[,] table = new T[rows, columns];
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
                cells = new T[rows * columns];
                for (int row = 0; row < rows; row++)
                {
                    for (int column = 0; column < columns; column++)
                    {
                        cells[row * columns + column] = value[row, column];
                    }
                }
            }
        }
    }
}
