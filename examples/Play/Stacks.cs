using System.Linq;
using System.Text;
using HexagonStacks;
using UnityEngine;

/// <summary>
/// The stacked-hexagon board's scene: one object with that GameGenerator, rows set, and the asset
/// library prefab (blank materials).
/// </summary>
public static class Stacks
{
    public static HexagonStacks.GameGenerator Load(int rows)
    {
        throw new System.NotImplementedException("issue 9");
    }

    public static string Show(HexagonStacks.GameGenerator generator)
    {
        throw new System.NotImplementedException("issue 9");
    }
}
