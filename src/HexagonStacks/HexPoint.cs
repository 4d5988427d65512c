namespace HexagonStacks
{
    /// <summary>
    /// Size of one hexagon on the stacked board: ScaleX is half the distance between two
    /// neighbouring columns, ScaleY the unit of the rows' depth.
    /// </summary>
    public static class HexPoint
    {
        public static float ScaleX = 0.866f;
        public static float ScaleY = 1f;
    }

    /// <summary>
    /// Colour indices into AssetLibrary.Colors.
    /// </summary>
    public static class Color
    {
        public const int YELLOW = 0;
        public const int BLUE = 1;
        public const int RED = 2;
    }
}
