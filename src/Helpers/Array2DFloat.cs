using System;
using UnityEngine;

namespace Helpers
{
    /// <summary>
    /// A 2-D float table an asset can hold: the size and the cells row by row. value hands out a
    /// copy; the indexer reads and writes the stored cells.
    /// </summary>
    [Serializable]
    public class Array2DFloat
    {
        [SerializeField]
        private int rows;
        [SerializeField]
        private int columns;
        [SerializeField]
        private float[] cells = new float[0];

        public float[,] value
        {
            get
            {
                float[,] table = new float[rows, columns];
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
                cells = new float[rows * columns];
                for (int row = 0; row < rows; row++)
                {
                    for (int column = 0; column < columns; column++)
                    {
                        cells[row * columns + column] = value[row, column];
                    }
                }
            }
        }

        public float this[int row, int column]
        {
            get { return cells[row * columns + column]; }
            set { cells[row * columns + column] = value; }
        }

        public int MaxRows
        {
            get { return rows; }
        }
    }
}
