using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using HexagonStacks;
using UnityEngine;

/// <summary>
/// The stacked-hexagon board's scene: one object with that GameGenerator, its rows set, and the asset
/// library prefab with blank materials (three colours; the outline at index 2).
/// </summary>
public static class Stacks
{
    static readonly string[] colourNames = { "Y", "B", "R" };

    /// <summary>Forgets the previous scene, builds this one and runs its first frame (Start builds the board).</summary>
    public static HexagonStacks.GameGenerator Load(int rows)
    {
        Host.Reset();
        var prefab = new GameObject("AssetLibrary (prefab)", typeof(AssetLibrary), typeof(MeshRenderer));
        var assets = prefab.GetComponent<AssetLibrary>();
        assets.Colors = colourNames.Select(name => new Material(name)).ToArray();
        assets.Materials = new[] { new Material("base"), new Material("shade"), new Material("outline") };
        var board = new GameObject("Stacks", typeof(HexagonStacks.GameGenerator));
        var generator = board.GetComponent<HexagonStacks.GameGenerator>();
        generator.rows = rows;
        generator.assetLibraryPrefab = prefab;
        Host.Step();
        return generator;
    }

    /// <summary>The column count, then a line a row: each stack's colours from the top down at its (x, z), * for the player's.</summary>
    public static string Show(HexagonStacks.GameGenerator generator)
    {
        var players = (List<Hexsagon>)typeof(HexagonStacks.GameGenerator)
            .GetField("playerHexsagons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
        var text = new StringBuilder();
        text.AppendLine("columns: " + generator.hexsagonGrid[0].Length);
        foreach (var row in generator.hexsagonGrid)
        {
            text.Append("row " + row[0].row + ":");
            foreach (var stack in row)
            {
                var position = stack.stack.Last().gameObject.transform.position;
                text.Append(" " + (players.Contains(stack) ? "*" : "")
                    + string.Concat(stack.stack.Select(h => h.gameObject.GetComponent<MeshRenderer>().materials[0].name))
                    + "@(" + position.x.ToString("0.##") + "," + position.z.ToString("0.##") + ")");
            }
            text.AppendLine();
        }
        return text.ToString();
    }
}
