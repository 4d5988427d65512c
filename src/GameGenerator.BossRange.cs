/*
 * Builds and shows target markers on a flat-top hex grid of cells. UpdatePointsInDemonBossRange
 * checks a fixed pattern of cells around a character. Each cell that is on the grid, is not lava
 * and has no spawned enemy goes into PointsInDemonBoss1Range. The Show methods switch each listed
 * cell's gameTargets object on or off, and DisableAllPointsInRange hides the markers on every
 * child cell. Showing with false hides only the cells in the current list, so hide the old markers
 * before recomputing the list, or call DisableAllPointsInRange. Two helpers pick the closest
 * accessible point from a player ranged point list.
 */
using System;
using System.Linq;
using UnityEngine;
using Gamelogic.Grids;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    /// <summary>
    /// Rebuilds PointsInDemonBoss1Range from scratch for the given character, which must carry a
    /// Character component. There are 42 candidate offsets. Each of the six directions contributes
    /// 4 cells, at 1, 2, 4 and 6 steps. Each of the six sectors between two adjacent directions
    /// contributes 3 cells, reached by 2+2, 2+4 and 4+2 steps. A candidate is kept only if it lies
    /// on the grid, is not lava, and HasEnemyInPointAndSpawned is false for it. The list therefore
    /// holds between 0 and 42 points.
    /// </summary>
    public void UpdatePointsInDemonBossRange(GameObject thisCharacter)
    {
        // Clearing first means the list reflects only the character's current cell, with no
        // leftovers from an earlier position.
        PointsInDemonBoss1Range.Clear();
        // Every block starts again from the character's cell, because neighbor was shifted by the
        // block before it.
        FlatHexPoint neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor += FlatHexPoint.North;
        // Contains is tested first, and && stops there for off-grid points, so the grid indexer
        // and the WalkableNodeCell lookup only ever see cells that exist.
        if (GetGrid().Contains(neighbor) 
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava
            && !HasEnemyInPointAndSpawned(neighbor))
        {
            // Points are added in block order: straight directions first, then the sector cells.
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // Two North steps give the cell two rows up. Distance 3 is skipped on every straight line,
        // so only 1, 2, 4 and 6 are checked.
        neighbor = neighbor + FlatHexPoint.North + FlatHexPoint.North;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // Four North steps. Blocked or occupied cells at 1 or 2 steps do not stop this cell from
        // being kept, because each candidate is tested on its own.
        neighbor = neighbor + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // Six North steps is the farthest reach along a straight line in this pattern.
        neighbor = neighbor + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        // The NorthWest line follows the same 1, 2, 4, 6 step pattern as North.
        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor += FlatHexPoint.NorthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        // The NorthEast line follows the same 1, 2, 4, 6 step pattern.
        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor += FlatHexPoint.NorthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        // The South line mirrors North: 1, 2, 4 and 6 steps.
        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor += FlatHexPoint.South;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.South + FlatHexPoint.South;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        // The SouthWest line follows the same 1, 2, 4, 6 step pattern.
        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor += FlatHexPoint.SouthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        // The SouthEast line follows the same 1, 2, 4, 6 step pattern, which completes the 24
        // straight-line candidates.
        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor += FlatHexPoint.SouthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        // The sector cells start here. Two South plus two SouthEast steps lands between those two
        // lines, four single-cell steps from the character.
        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }
        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // Two South plus four SouthEast steps, six steps out, leans toward the SouthEast line.
        neighbor = neighbor + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // Four South plus two SouthEast steps, also six steps out, leans toward the South line.
        neighbor = neighbor + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // The South/SouthWest sector uses the same 2+2, 2+4, 4+2 combination.
        neighbor = neighbor + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        // The North/NorthEast sector, with the same three combinations.
        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }
        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // The North/NorthWest sector, with the same three combinations.
        neighbor = neighbor + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // The NorthWest/SouthWest sector. Two steps of each lands four steps from the character.
        neighbor = neighbor + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // The steps total four NorthWest and two SouthWest, which is the 4+2 case for this sector
        // written in a different order.
        neighbor = neighbor + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // The NorthEast/SouthEast sector, the sixth and last, with 2+2, 2+4 and then 4+2.
        neighbor = neighbor + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        neighbor = neighbor + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

        neighbor = thisCharacter.GetComponent<Character>().currentPositionCell;
        // Four NorthEast plus two SouthEast steps, the last of the 18 sector candidates.
        neighbor = neighbor + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
        if (GetGrid().Contains(neighbor)
            && !GetGrid()[neighbor].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(neighbor))
        {
            PointsInDemonBoss1Range.Add(neighbor);
        }

    }

    /// <summary>
    /// Sets every cell in PointsInRange to show or hide its gameTargets object. Cells outside the
    /// list are left unchanged.
    /// </summary>
    public void ShowPointsInRange(bool showOrNot)
    {
        foreach (var item in PointsInRange)
        {
            // Each listed point must be on the grid and its cell must have a WalkableNodeCell, or
            // the lookup fails.
            GetGrid()[item].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
        }
    }

    /// <summary>
    /// Hides the markers on every child of this object, whatever list they came from. Use it to
    /// clear stale markers after a range list has changed.
    /// </summary>
    public void DisableAllPointsInRange()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Assumes every child carries a WalkableNodeCell with a gameTargets object. A child
            // without one would stop the loop partway.
            this.transform.GetChild(i).GetComponent<WalkableNodeCell>().gameTargets.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the same PointsInRange list as ShowPointsInRange, so both act on identical cells.
    /// </summary>
    public void ShowPointsInRangeOfDemon(bool showOrNot)
    {
        foreach (var item in PointsInRange)
        {
            GetGrid()[item].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
        }
    }

    /// <summary>
    /// Toggles markers for the cells in PointsInWarlockRange.
    /// </summary>
    public void ShowPointsInWarlockRange(bool showOrNot)
    {
        foreach (var item in PointsInWarlockRange)
        {
            GetGrid()[item].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
        }
    }

    /// <summary>
    /// Toggles markers for the cells in PointsInDemonMasterRange.
    /// </summary>
    public void ShowPointsInDemonMasterRange(bool showOrNot)
    {
        foreach (var item in PointsInDemonMasterRange)
        {
            GetGrid()[item].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
        }
    }

    /// <summary>
    /// Toggles markers for the list built by UpdatePointsInDemonBossRange. Call that first so the
    /// markers match the character's current cell.
    /// </summary>
    public void ShowPointsInDemonBoss1Range(bool showOrNot)
    {
        foreach (var item in PointsInDemonBoss1Range)
        {
            GetGrid()[item].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
        }
    }

    /// <summary>
    /// Returns the accessible point in PlayerRangedListPoint that is closest to the character. The
    /// list needs at least one entry, because element 0 is read before the loop.
    /// </summary>
    public FlatHexPoint GetPlayerNearestRangedPoint(GameObject thisCharacter)
    {
        // Element 0 is the starting answer, and it is returned if no element passes the test in
        // the loop.
        FlatHexPoint point = PlayerRangedListPoint[0];
        // The search bound starts at element 0's distance, so only points no farther than element
        // 0 can replace it.
        int distance = thisCharacter.GetComponent<Character>().currentPositionCell.DistanceFrom(PlayerRangedListPoint[0]);
        for (int i = 0; i < PlayerRangedListPoint.Count; i++)
        {
            // The test uses <=, so on equal distances the later index wins. Example: distances 3,
            // 5, 3 with only index 2 accessible. Index 0 fails the accessibility test, index 1 is
            // farther than 3, and index 2 passes, so index 2 is returned.
            if (thisCharacter.GetComponent<Character>().currentPositionCell.DistanceFrom(PlayerRangedListPoint[i]) <= distance && IsCellAccessible(grid[PlayerRangedListPoint[i]]))
            {
                point = PlayerRangedListPoint[i];
                // The bound shrinks only when an accessible point is chosen, so later picks must
                // be at least as close as the best accessible one so far.
                distance = thisCharacter.GetComponent<Character>().currentPositionCell.DistanceFrom(PlayerRangedListPoint[i]);
            }
        }
        // Returns a grid coordinate, not a cell object.
        return point;
    }

    /// <summary>
    /// Works like GetPlayerNearestRangedPoint but searches PlayerRangedWarlockListPoint. It has the
    /// same need for at least one entry, the same tie rule and the same starting bound.
    /// </summary>
    public FlatHexPoint GetPlayerNearestRangedWarlockPoint(GameObject thisCharacter)
    {
        FlatHexPoint point = PlayerRangedWarlockListPoint[0];
        int distance = thisCharacter.GetComponent<Character>().currentPositionCell.DistanceFrom(PlayerRangedWarlockListPoint[0]);
        for (int i = 0; i < PlayerRangedWarlockListPoint.Count; i++)
        {
            // Ties again go to the later index, because the comparison is <=.
            if (thisCharacter.GetComponent<Character>().currentPositionCell.DistanceFrom(PlayerRangedWarlockListPoint[i]) <= distance && IsCellAccessible(grid[PlayerRangedWarlockListPoint[i]]))
            {
                point = PlayerRangedWarlockListPoint[i];
                distance = thisCharacter.GetComponent<Character>().currentPositionCell.DistanceFrom(PlayerRangedWarlockListPoint[i]);
            }
        }
        // Returns element 0 when no accessible point is at least as close as it.
        return point;
    }
}
