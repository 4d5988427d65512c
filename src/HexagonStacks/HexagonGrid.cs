namespace HexagonStacks
{
    /// <summary>
    /// The board's size in hexagons.
    /// </summary>
    public class HexagonGrid
    {
        public int rows;
        public int columns;

        public static HexagonGrid Create(int rows, int columns)
        {
            return new HexagonGrid { rows = rows, columns = columns };
        }
    }
}
