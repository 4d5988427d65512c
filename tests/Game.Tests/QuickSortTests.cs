/*
 * Checks that Ordenar sorts an array in place, keeping duplicates, and accepts a zero-length
 * array.
 */
using Xunit;

public class QuickSortTests
{
    [Fact]
    public void SortsRepeatedValuesAndLeavesAnEmptyArray()
    {
        var values = new[] { 5, 1, 4, 1, 5, 9, 2, 6, 5, 3 };
        QuickSort.Ordenar(values);
        Assert.Equal(new[] { 1, 1, 2, 3, 4, 5, 5, 5, 6, 9 }, values);

        var empty = new int[0];
        QuickSort.Ordenar(empty);
        Assert.Empty(empty);
    }
}
