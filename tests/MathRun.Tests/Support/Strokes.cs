namespace MathRun.Tests
{
    /// <summary>Dot paths (ids 1 to 9 of the input grid) that draw the stroke table's digits.</summary>
    public static class Strokes
    {
        public static readonly int[][] Digits =
        {
            new[] { 1, 4, 7, 8, 9, 6, 3, 2, 1 },
            new[] { 2, 5, 8 },
            new[] { 1, 2, 3, 6, 5, 4, 7, 8, 9 },
            new[] { 1, 2, 3, 5, 9, 8, 7 },
            new[] { 1, 4, 5, 6, 3, 6, 9 },
            new[] { 3, 2, 1, 4, 5, 6, 9, 8, 7 },
            new[] { 1, 4, 7, 8, 9, 6, 5, 4 },
            new[] { 1, 2, 3, 5, 7 },
            new[] { 5, 1, 2, 3, 5, 7, 8, 9, 5 },
            new[] { 6, 5, 4, 1, 2, 3, 6, 9 },
        };

        public static readonly int[] Erase = { 6, 5, 4 };
    }
}
