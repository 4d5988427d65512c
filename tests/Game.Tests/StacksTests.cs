/*
 * Builds hexagon stack boards in two ways: through the typed "stacks" command, and directly with
 * Stacks.Load. The tests check rows, player marks, where pieces sit and their colours.
 */
using System.Linq;
using HexagonStacks;
using Xunit;

public class StacksTests : GameTest
{
    [Fact]
    public void StacksCommandPrintsTheBoardWithThreePlayerStacks()
    {
        var printed = Type("seed 3", "stacks 3");

        var rows = printed.Split('\n').Where(line => line.StartsWith("row ")).ToList();
        Assert.Equal(3, rows.Count);
        // Each of the three player stacks is marked once with '*', spread over the printed rows.
        Assert.Equal(3, rows.Sum(row => row.Count(c => c == '*')));
        Assert.Contains("[log] Player positions:", printed);
    }

    [Fact]
    public void RowsShiftRightAndOddColumnsSitHigher()
    {
        var generator = Stacks.Load(4);
        var grid = generator.hexsagonGrid;
        var columns = grid[0].Length;

        Assert.Contains(columns, new[] { 128, 144, 192 });
        for (var row = 0; row < 4; row++)
        {
            // Checks every 37th column (0, 37, 74, 111, ...) rather than all of them.
            for (var column = 0; column < columns; column += 37)
            {
                var stack = grid[row][column];
                Assert.Equal(3, stack.stack.Count);
                // Last() takes the element enumerated last, which the test treats as the bottom of
                // the stack.
                var bottom = stack.stack.Last().gameObject.transform.position;
                // For example, with row 2 and column 37 the expected x is ScaleX * (-3 + 2 + 74) =
                // 73 * ScaleX.
                Assert.Equal(HexPoint.ScaleX * (1 - 4) + row * HexPoint.ScaleX + column * 2 * HexPoint.ScaleX, bottom.x, 3);
                // Odd columns are raised by three quarters of a row step: row 1, column 37 gives
                // (1.5 + 0.75) * ScaleY = 2.25 * ScaleY.
                Assert.Equal(row * 1.5f * HexPoint.ScaleY + column % 2 * 0.75f * HexPoint.ScaleY, bottom.z, 3);
                Assert.Equal(0.5f * 2, stack.stack.Peek().gameObject.transform.position.y, 3);
            }
        }
    }

    [Fact]
    public void PlayerStacksAreTheFirstFullStacksAndTakeColourZero()
    {
        var generator = Stacks.Load(2);
        var yellow = generator.assetLibraryPrefab.GetComponent<AssetLibrary>().Colors[0];

        var players = Enumerable.Range(0, 3).Select(column => generator.hexsagonGrid[0][column]);
        Assert.All(players, stack => Assert.All(stack.stack,
            hexagon => Assert.Same(yellow, hexagon.gameObject.GetComponent<UnityEngine.MeshRenderer>().materials[0])));
        Assert.Contains("[log] 2x0", output.ToString());
        Assert.DoesNotContain("[log] 3x0", output.ToString());
    }
}
