using System;

namespace Helpers
{
    /// <summary>A 2-D int table an asset can hold (the math model's symbol counts, paylines and pays).</summary>
    [Serializable]
    public class Array2Dint : Array2D<int>
    {
        public int GetLength(int dimension)
        {
            return dimension == 0 ? rows : columns;
        }
    }
}
