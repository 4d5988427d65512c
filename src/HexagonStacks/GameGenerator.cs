/*
 * When the scene starts, picks a random column count, builds a rows-by-columns grid of Hexsagon
 * stacks, fills each stack with three randomly colored hexagon instances and moves every stack to
 * its world position. Start fixes the order: the grid must exist before it is filled, and xStack
 * must be allocated and leftX set before PopulateStacks writes the x offsets that PlaceStacks
 * reads. The first three full stacks in row-major order then become player positions.
 */
using Gamelogic.Grids;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HexagonStacks;

public class GameGenerator : GridBehaviour<FlatHexPoint> {
    /*
    * Hexsagons are stacked hexagons.
    */

    // Grid of hexagons
    public HexagonGrid hexagonGrid;

    // Grid of hexsagons (stacks)
    public Hexsagon[][] hexsagonGrid;

    // Prefab to instantiate assets
    public GameObject assetLibraryPrefab;

    // Stacked hexagons grid dimensions
    public int rows;
    private int columns;

    private float leftX;
    private float topZ;
    private float[][] xStack;

    // Different candidate lengths
    int[] candidates = { 128, 144, 192 };

    // Stacked hexagons height
    private float heightStep = 0.5f;

    // Colors
    private int[] colors = { Color.YELLOW, Color.BLUE, Color.RED };

    private List<Hexsagon> playerHexsagons; 

    // Use this for initialization
    void Start () {
        // Random.Range with int arguments excludes the upper bound, so any of the three candidates
        // can be chosen.
        columns = candidates[Random.Range(0, candidates.Length)];
        hexagonGrid = HexagonGrid.Create(rows, columns);
        CreateHexsagonGrid();
        // PopulateStacks shifts each row's start right by ScaleX, so with 4 rows the rows begin at
        // -3, -2, -1 and 0 times ScaleX.
        leftX = HexPoint.ScaleX * (1 - rows);
        topZ = 0;
        InitializeStacks();
        PopulateStacks();
        PlaceStacks();
        PositionPlayer();
    }

    private void PositionPlayer() {

        // No cell has been visited yet, so the search collects the first three full stacks in
        // row-major order.
        playerHexsagons = SearchMaximumHexagons(3, 0);

        Debug.Log("Player positions:");
        foreach (Hexsagon hexsagon in playerHexsagons) {
            Debug.Log(hexsagon.column.ToString() + "x" + hexsagon.row.ToString());
            hexsagon.PositionColor(0);
        }
    }

    /// <summary>
    /// Skips the first alreadyVisited cells in row-major order, then collects stacks holding
    /// exactly three hexagons until foundAmount of them are found. If the grid runs out first,
    /// fewer are returned, and a foundAmount of zero or less returns every full stack.
    /// </summary>
    private List<Hexsagon> SearchMaximumHexagons(int foundAmount, int alreadyVisited) { 
        List<Hexsagon> hexagons = new List<Hexsagon>();
        for(var i = 0; i < rows; ++i) {
            for(var j = 0; j < columns; ++j) {
                if (alreadyVisited > 0) {
                    alreadyVisited--;
                    continue;
                }
                Hexsagon hexsagon = hexsagonGrid[i][j];
                Stack<Hexagon> stack = hexsagon.stack;
                if (stack.Count == 3) { 
                    foundAmount--;
                    hexagons.Add(hexsagon);
                    if (foundAmount == 0) return hexagons;
                }
            }
        }

        return hexagons;
    }

    private void CreateHexsagonGrid() { 
        hexsagonGrid = new Hexsagon[rows][];
        for (var i = 0; i < rows; ++i) { 
            hexsagonGrid[i] = new Hexsagon[columns];
            for (var j = 0; j < columns; ++j) {
                var hexsagon = new Hexsagon();
                hexsagon.SetColumn(j);
                hexsagon.SetRow(i);
                hexsagonGrid[i][j] = hexsagon;
            }
        }
    }

    private void PlaceStacks() {

        for(var rowIndex = 0; rowIndex < rows; ++rowIndex) {
            for(var columnIndex = 0; columnIndex < columns; ++columnIndex) {
                var hexsagon = hexsagonGrid[rowIndex][columnIndex];
                var x = xStack[rowIndex][columnIndex];
                // Rows step 1.5 ScaleY apart and odd columns sit 0.75 ScaleY further along, so row
                // 2, column 1 lands at 3.75 ScaleY.
                var z = topZ + (rowIndex * 1.5f * HexPoint.ScaleY) + (columnIndex % 2 * HexPoint.ScaleY * 0.75f);

                var pos = new Vector3(x, 0, z);
                hexsagon.PositionStack(pos);
            }
        }
    }

    private void InitializeStacks() {
        xStack = new float[rows][];
        for(var i = 0; i < rows; ++i)
        {
            xStack[i] = new float[columns];
        }
    }

    private void PopulateStacks() {
        for (var rowIndex = 0; rowIndex < rows; rowIndex ++)
        {
            for (var columnIndex = 0; columnIndex < columns; columnIndex ++)
            {
                Hexsagon hexsagon = hexsagonGrid[rowIndex][columnIndex];
                hexsagon.AddHexagon(NewHexagon());
                hexsagon.AddHexagon(NewHexagon());
                hexsagon.AddHexagon(NewHexagon());
                // Neighbouring columns are 2 ScaleX apart, and with the per-row shift of leftX the
                // cells form a skewed lattice.
                xStack[rowIndex][columnIndex] = leftX + (columnIndex * HexPoint.ScaleX * 2);
            }
            // Must run after the inner loop so that every cell in a row shares one starting x.
            leftX += HexPoint.ScaleX;
        }
    }

    private GameObject NewHexagon()
    {
        var go = Instantiate(assetLibraryPrefab);
        var assets = go.GetComponent<AssetLibrary>();

        // colors holds indices into assets.Colors, and each hexagon gets one of them at random.
        // Its second material is the one at index 2 of assets.Materials.
        var color = assets.Colors[colors[Random.Range(0, colors.Length)]];
        var outline = assets.Materials[2];

        var meshRenderer = go.GetComponent<MeshRenderer>();
        meshRenderer.materials = new[] { color, outline };

        return go;
    }
}
