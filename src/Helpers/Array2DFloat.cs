using System;

namespace Helpers
{
    /// <summary>A 2-D float table an asset can hold; the indexer reads and writes the stored cells.</summary>
    [Serializable]
    public class Array2DFloat : Array2D<float>
    {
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
