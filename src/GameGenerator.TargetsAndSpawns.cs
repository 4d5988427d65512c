/*
 * Answers range and placement questions on the hex grid for enemy behaviour and player abilities,
 * and places pooled NPCs onto cells. Each enemy range check first calls an Update method that
 * refills a shared list field, then tests the player's cell against it, so those lists always
 * reflect the last character asked about. Ability targeting methods clear PlayerPointsInRange,
 * fill it, and switch on each chosen cell's gameTargetsPlayer marker. SetPossiblePointsAbilityOff
 * hides those markers and IsValidPointToUseAbility checks a chosen cell against the same list, so
 * markers must be hidden before the next Set call clears the list. Spawning takes the first NPC in
 * NpcList without hasSpawn, marks the target cell occupied and moves the NPC onto it.
 */
using Gamelogic.Grids;
using System.Collections.Generic;
using UnityEngine;
using Gamelogic;
using System.Collections;
using System;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    // Verify if a path to ending exists
    private bool isPossibleToGetToEnding()
    {
        // Start and end come from child indices 6 and 81 of this transform, so the child order of
        // the grid object must stay fixed for this check to test the intended cells.
        FlatHexPoint startPoint = transform.GetChild(6).GetComponent<WalkableNodeCell>().myFlatHexPoint;
        FlatHexPoint endPoint = transform.GetChild(81).GetComponent<WalkableNodeCell>().myFlatHexPoint;
        // Only lava blocks this search; walkability and occupancy are ignored, so an NPC or
        // wall-free-but-occupied cell never hides a route.
        IEnumerable<FlatHexPoint> path = grid.AStar(startPoint, endPoint, (p, q) => 1, IsCellNotlava, (p, q) => p.DistanceFrom(q));

        // A null path from AStar is taken to mean no route exists.
        if (path != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the player's cell is in PointsInRange after it is rebuilt for thisCharacter; the
    /// list is left holding that character's range afterwards.
    /// </summary>
    private bool IsPlayerInRange(GameObject thisCharacter)
    {
        UpdatePointsInRange(thisCharacter);
        if (PointsInRange.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same pattern as IsPlayerInRange but over PointsInWarlockRange, which other callers such as
    /// GetPointsInWarlockRange then see.
    /// </summary>
    private bool IsPlayerInRangeOfWarlock(GameObject thisCharacter)
    {
        UpdatePointsInWarlockRange(thisCharacter);
        if (PointsInWarlockRange.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds PointsInDemonMasterRange, which GetNeighbourPointOfPlayerInDemonMasterRange later
    /// reads without rebuilding, so this is the call that prepares it.
    /// </summary>
    private bool isPlayerInRangeOfDemonMaster(GameObject thisCharacter)
    {
        UpdatePointsInDemonMasterRange(thisCharacter);
        if (PointsInDemonMasterRange.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reuses the warlock range list: any point in it counts as a spawn point, so this is the guard
    /// for GetRandomPointToSpawnDemon.
    /// </summary>
    private bool HasPointsToSpawn(GameObject thisCharacter)
    {
        UpdatePointsInWarlockRange(thisCharacter);
        if (PointsInWarlockRange.Count != 0)
        {
            return true;
        }
        return false;
    }

    private bool HasEmptySpaceNearPlayer()
    {

        // GetAllNeighbors can yield points outside the grid, so each one is checked with Contains
        // before the grid is indexed.
        foreach (FlatHexPoint toCheck in grid.GetAllNeighbors(Player1.GetComponent<Character>().currentPositionCell) )
        {
            if (grid.Contains(toCheck))
            {
                if (grid[toCheck].GetComponent<WalkableNodeCell>().isWalkable && !grid[toCheck].GetComponent<WalkableNodeCell>().isOcupied)
                {
                    return true;
                }
            }
           
        }
       
        return false;
    }

    /// <summary>
    /// Picks a random player neighbour that lies in the last computed demon master range; it relies
    /// on PointsInDemonMasterRange being already filled and does not check walkability or
    /// occupancy.
    /// </summary>
    private FlatHexPoint GetNeighbourPointOfPlayerInDemonMasterRange()
    {
        List<FlatHexPoint> returnList = new List<FlatHexPoint>();
        foreach (FlatHexPoint toCheck in grid.GetNeighbors(Player1.GetComponent<Character>().currentPositionCell))
        {
            if (PointsInDemonMasterRange.Contains(toCheck))
            {
                returnList.Add(toCheck);
            }
        }
        // With no neighbour in range, the player's own cell is returned instead.
        if (returnList.Count == 0)
        {
            return Player1.GetComponent<Character>().currentPositionCell;
        }
        return returnList.RandomItem();
    }

    /// <summary>
    /// Uses the same free-cell filter as HasEmptySpaceNearPlayer, so a caller that checks that
    /// first gets a non-empty list to pick from.
    /// </summary>
    private FlatHexPoint GetNeighbourPointOfPlayer()
    {
        List<FlatHexPoint> returnList = new List<FlatHexPoint>();

        foreach (FlatHexPoint toCheck in grid.GetAllNeighbors(Player1.GetComponent<Character>().currentPositionCell))
        {
            if (grid.Contains(toCheck))
            {
                if (grid[toCheck].GetComponent<WalkableNodeCell>().isWalkable && !grid[toCheck].GetComponent<WalkableNodeCell>().isOcupied)
                {
                    returnList.Add(toCheck);
                }
            }


        }

        return returnList.RandomItem();
    }


    /// <summary>
    /// Rebuilds the warlock range then picks one entry uniformly; it needs a non-empty range, which
    /// HasPointsToSpawn tests.
    /// </summary>
    private FlatHexPoint GetRandomPointToSpawnDemon(GameObject thisCharacter)
    {
        UpdatePointsInWarlockRange(thisCharacter);
    
        // The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
        // Count - 1.
        int randomPointIndex = UnityEngine.Random.Range(0, PointsInWarlockRange.Count);
        return PointsInWarlockRange[randomPointIndex];
    }

    /// <summary>
    /// Rebuilds PointsInDemonBoss1Range for thisCharacter, the list GetPointsInDemonBoss1Range
    /// hands out.
    /// </summary>
    private bool IsPlayerInRangeOfDemonBoss1(GameObject thisCharacter)
    {
        UpdatePointsInDemonBossRange(thisCharacter);
        if (PointsInDemonBoss1Range.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }
        return false;

    }

    private bool IsWalkablePoint(FlatHexPoint thisPoint)
    {
        return grid[thisPoint].GetComponent<WalkableNodeCell>().isWalkable && !grid[thisPoint].GetComponent<WalkableNodeCell>().isOcupied;
    }

    /// <summary>
    /// Counts the points of an A* path where every cell is passable and each step costs 1, giving a
    /// walking-step distance instead of a straight hex distance.
    /// </summary>
    public int RealDistanceFromPoints(FlatHexPoint pointA, FlatHexPoint pointB)
    {
         return GetGrid().AStar(pointA, pointB, (p, q) => 1, GiveAlwaysTrue, (p, q) => p.DistanceFrom(q)).ToPointList().Count;
    }

    private bool GiveAlwaysTrue(SpriteCell cell)
    {
        return true;
    }

    public bool IsCellNotlava(SpriteCell cell)
    {
        return !cell.GetComponent<WalkableNodeCell>().isLava;
    }

    public bool IsCellAccessible(SpriteCell cell)
    {
        return cell.GetComponent<WalkableNodeCell>().isWalkable && !cell.GetComponent<WalkableNodeCell>().isOcupied;
    }


    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, an entrance cell counts as accessible even when it
    /// is occupied or not walkable.
    /// </summary>
    public bool IsCellAccessibleWithEntrance(SpriteCell cell)
    {
        return cell.GetComponent<WalkableNodeCell>().isWalkable && !cell.GetComponent<WalkableNodeCell>().isOcupied || cell.GetComponent<WalkableNodeCell>().isEntrance;
    }

    /// <summary>
    /// The player's own cell is let through despite being occupied, so a path searched with this
    /// filter can end on the player.
    /// </summary>
    public bool IsCellAccessibleWithPlayerInIt(SpriteCell cell)
    {
        return cell.GetComponent<WalkableNodeCell>().isWalkable && !cell.GetComponent<WalkableNodeCell>().isOcupied || cell.GetComponent<WalkableNodeCell>().myFlatHexPoint.Equals(Player1.GetComponent<Character>().currentPositionCell);
    }

    /// <summary>
    /// Same precedence as the entrance filter: a chest cell passes regardless of its walkable and
    /// occupied flags.
    /// </summary>
    public bool IsCellAccessibleWithChest(SpriteCell cell)
    {
        return cell.GetComponent<WalkableNodeCell>().isWalkable && !cell.GetComponent<WalkableNodeCell>().isOcupied || cell.GetComponent<WalkableNodeCell>().isChest;
    }

    /// <summary>
    /// Marks jump targets between 2 and maxRange steps from the player; with maxRange 3, only cells
    /// at distance 2 or 3 are offered, since the distance test drops adjacent cells.
    /// </summary>
    public void SetPossiblePointsOfJump(int maxRange)
    {
        PlayerPointsInRange.Clear();
        FlatHexPoint startHex = Player1.GetComponent<Character>().currentPositionCell;
         var filteredPoints = grid.GetPointsInRange(startHex, x => true, (p, q) => 1, maxRange);

        Color colorPoints = new Color(255f / 255, 221f / 255, 28f / 255);


        // cont only serves to skip the first point GetPointsInRange yields.
        int cont = 0;
        // With jump kill enabled, occupied cells are allowed when what stands there is a spawned
        // enemy whose typeOfCharacter is not 6, 7, 8 or 10.
        if (gameManager.HasJumpKill())
        {
            foreach (FlatHexPoint tempPoint in filteredPoints)
            {
                if (cont != 0)
                {
                    if(tempPoint.DistanceFrom(Player1.GetComponent<Character>().currentPositionCell) > 1)
                    {
                        if (grid[tempPoint].GetComponent<WalkableNodeCell>().isWalkable)
                        {
                            if (HasEnemyInPointAndSpawned(tempPoint))
                            {
                                if (ReturnEnemyNPCinPoint(tempPoint).GetComponent<Character>().typeOfCharacter != 6 && ReturnEnemyNPCinPoint(tempPoint).GetComponent<Character>().typeOfCharacter != 7 && ReturnEnemyNPCinPoint(tempPoint).GetComponent<Character>().typeOfCharacter != 8 && ReturnEnemyNPCinPoint(tempPoint).GetComponent<Character>().typeOfCharacter != 10)
                                {
                                    GetGrid()[tempPoint].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                                    PlayerPointsInRange.Add(tempPoint);
                                }
                            }
                            else
                            {
                                GetGrid()[tempPoint].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                                PlayerPointsInRange.Add(tempPoint);

                            }

                        }
                    }
                    

                }
                cont++;
            }
        }
        else
        {
            foreach (FlatHexPoint tempPoint in filteredPoints)
            {
                if (cont != 0)
                {
                    if (tempPoint.DistanceFrom(Player1.GetComponent<Character>().currentPositionCell) > 1)
                    {
                        if (!grid[tempPoint].GetComponent<WalkableNodeCell>().isOcupied && grid[tempPoint].GetComponent<WalkableNodeCell>().isWalkable)
                        {
                            GetGrid()[tempPoint].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                            PlayerPointsInRange.Add(tempPoint);
                        }
                    }
                }
                cont++;
            }
        }
    }


    /// <summary>
    /// Only hides the markers; the list keeps its points, so IsValidPointToUseAbility still accepts
    /// them until the next Set call clears it.
    /// </summary>
    public void SetPossiblePointsAbilityOff()
    {
        foreach (FlatHexPoint pointToHide in PlayerPointsInRange)
        {
            GetGrid()[pointToHide].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(false);
        }
    }

    /// <summary>
    /// Validity depends entirely on the last targeting method called, since all of them share
    /// PlayerPointsInRange.
    /// </summary>
    private bool IsValidPointToUseAbility(FlatHexPoint hexPoint)
    {
        if (PlayerPointsInRange.Contains(hexPoint))
        {
            return true;
        }
       
        return false;
    }

    /// <summary>
    /// Offers every cell from distance 2 to maxRange with no walkability, lava or occupancy check.
    /// </summary>
    public void SetPossiblePointsOfHE(int maxRange)
    {
        PlayerPointsInRange.Clear();
        FlatHexPoint startHex = Player1.GetComponent<Character>().currentPositionCell;
         var filteredPoints = grid.GetPointsInRange(startHex, x => true, (p, q) => 1, maxRange);

        Color colorPoints = new Color(255f / 255, 221f / 255, 28f / 255);

        int cont = 0;
        foreach (FlatHexPoint tempPoint in filteredPoints)
        {
            if (cont != 0)
            {
                if (tempPoint.DistanceFrom(Player1.GetComponent<Character>().currentPositionCell) > 1)
                {
                    GetGrid()[tempPoint].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                    PlayerPointsInRange.Add(tempPoint);
                }
            }
            cont++;
        }


    }


    /// <summary>
    /// Unlike the jump and HE versions, adjacent cells are included; only the first yielded point
    /// is skipped.
    /// </summary>
    public void SetPossiblePointsOfKnive(int maxRange)
    {
        PlayerPointsInRange.Clear();
        FlatHexPoint startHex = Player1.GetComponent<Character>().currentPositionCell;
         var filteredPoints = grid.GetPointsInRange(startHex, x => true, (p, q) => 1, maxRange);

        Color colorPoints = new Color(255f / 255, 221f / 255, 28f / 255);

        int cont = 0;
        foreach (FlatHexPoint tempPoint in filteredPoints)
        {
            if (cont != 0)
            {
                    GetGrid()[tempPoint].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                    PlayerPointsInRange.Add(tempPoint);

            }
            cont++;
        }

    }

    /// <summary>
    /// Walks six straight lines from the player, one per hex direction, up to maxRange cells each;
    /// with maxRange 3 north gives the cells 1, 2 and 3 steps north.
    /// </summary>
    public void SetPossiblePointsOfCrossbow(int maxRange)
    {
        PlayerPointsInRange.Clear();
        FlatHexPoint startHex = Player1.GetComponent<Character>().currentPositionCell;

        for(int i = 0; i < maxRange; i++)
        {
            // Once the next cell is off the grid startHex stops moving, so the remaining
            // iterations of that line add nothing.
            if (GetGrid().Contains(startHex + FlatHexPoint.North))
            {
                // Lava cells are stepped over but not added, so the line continues past them;
                // occupied cells do not stop it either.
                if (!GetGrid()[startHex + FlatHexPoint.North].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(startHex + FlatHexPoint.North);
                    startHex = startHex + FlatHexPoint.North;
                }
                else
                {
                    startHex = startHex + FlatHexPoint.North;
                }
            }
        }

        // Each direction restarts from the player's current cell.
        startHex = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(startHex + FlatHexPoint.NorthWest))
            {
                if (!GetGrid()[startHex + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(startHex + FlatHexPoint.NorthWest);
                    startHex = startHex + FlatHexPoint.NorthWest;
                }
                else
                {
                    startHex = startHex + FlatHexPoint.NorthWest;
                }
            }
        }

        startHex = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(startHex + FlatHexPoint.NorthEast))
            {
                if (!GetGrid()[startHex + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(startHex + FlatHexPoint.NorthEast);
                    startHex = startHex + FlatHexPoint.NorthEast;
                }
                else
                {
                    startHex = startHex + FlatHexPoint.NorthEast;
                }
            }
        }

        startHex = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(startHex + FlatHexPoint.South))
            {
                if (!GetGrid()[startHex + FlatHexPoint.South].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(startHex + FlatHexPoint.South);
                    startHex = startHex + FlatHexPoint.South;
                }
                else
                {
                    startHex = startHex + FlatHexPoint.South;
                }
            }
        }

        startHex = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(startHex + FlatHexPoint.SouthWest))
            {
                if (!GetGrid()[startHex + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(startHex + FlatHexPoint.SouthWest);
                    startHex = startHex + FlatHexPoint.SouthWest;
                }
                else
                {
                    startHex = startHex + FlatHexPoint.SouthWest;
                }
            }
        }
        startHex = Player1.GetComponent<Character>().currentPositionCell;

        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(startHex + FlatHexPoint.SouthEast))
            {
                if (!GetGrid()[startHex + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(startHex + FlatHexPoint.SouthEast);
                    startHex = startHex + FlatHexPoint.SouthEast;
                }
                else
                {
                    startHex = startHex + FlatHexPoint.SouthEast;
                }
            }
        }




        Color colorPoints = new Color(255f / 255, 221f / 255, 28f / 255);

       // Markers are switched on only after all six lines are collected.
       foreach (FlatHexPoint tempPoint in PlayerPointsInRange)
        {
            GetGrid()[tempPoint].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
        }

    }

    /// <summary>
    /// Chooses a free walkable cell 3 or 4 steps from fromThisPoint: range 4 bounds the search and
    /// the distance test drops anything within 2.
    /// </summary>
    private FlatHexPoint GetPointToJumpBoss3(FlatHexPoint fromThisPoint)
    {
        List<FlatHexPoint> pointsReturnList = new List<FlatHexPoint>();
        FlatHexPoint startHex = fromThisPoint;
         var filteredPoints = grid.GetPointsInRange(startHex, x => true, (p, q) => 1, 4);

        int cont = 0;
        foreach (FlatHexPoint tempPoint in filteredPoints)
        {
            if (cont != 0)
            {
                if(tempPoint.DistanceFrom(fromThisPoint)> 2)
                {
                    if (!grid[tempPoint].GetComponent<WalkableNodeCell>().isOcupied && grid[tempPoint].GetComponent<WalkableNodeCell>().isWalkable)
                    {
                        pointsReturnList.Add(tempPoint);
                    }
                }
            }
            cont++;
        }

        // With no such cell the boss jumps in place.
        if (pointsReturnList.Count == 0)
        {
            return fromThisPoint;
        }

        return pointsReturnList.RandomItem();

    }

  


    /// <summary>
    /// Returns the shared list itself, not a copy, so a later Update call changes what the caller
    /// holds.
    /// </summary>
    public List<FlatHexPoint>  GetPointsInRange()
    {
        return PointsInRange;
    }

    public List<FlatHexPoint> GetPointsInWarlockRange()
    {
        return PointsInWarlockRange;
    }

    public List<FlatHexPoint> GetPointsInDemonBoss1Range()
    {
        return PointsInDemonBoss1Range;
    }

    /// <summary>
    /// Places quantityToSpawn enemies of typeOfEnemy on random listed child cells that are
    /// walkable, free and not chests.
    /// </summary>
    public void SpawnGroupsOfEnemies(int quantityToSpawn, int typeOfEnemy)
    {
        // Entries are child indices of this transform, the same numbering used by
        // SpawnEnemyAt(int, int).
        int[] spawnCellIds = { 10, 16, 17, 23,24,
        25,31,32,33,34,35,36,37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53,
        54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76,
        77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87};

        int cont = 0;

        // cont only advances when both a suitable cell and an unspawned NPC are found, so
        // quantityToSpawn must not exceed the free listed cells or the unspawned NPCs.
        while (cont < quantityToSpawn)
        {
            int randomInt = spawnCellIds[UnityEngine.Random.Range(0, spawnCellIds.Length)];
            // A cell drawn twice is rejected the second time because placing an NPC sets
            // isOcupied.
            if (transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().isWalkable && !transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().isOcupied && !transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().isChest)
            {
                for (int i = 0; i < NpcList.Count; i++)
                {

                    if (!NpcList[i].GetComponent<Character>().hasSpawn)
                    {
                        NpcList[i].GetComponent<Character>().hasSpawn = true;

                        NpcList[i].GetComponent<Character>().currentPositionCell = transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().myFlatHexPoint;
                        transform.GetChild(randomInt).gameObject.GetComponent<WalkableNodeCell>().isOcupied = true;
                        // characterVecCompensator offsets the NPC from the cell's own position.
                        NpcList[i].transform.position = gameObject.transform.GetChild(randomInt).transform.position + characterVecCompensator;
                        // The NPC takes the sorting order of the cell's sprite so it draws in step
                        // with that cell.
                        NpcList[i].GetComponent<Character>().SetSortingLayer(transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
                        NpcList[i].GetComponent<Character>().SetTypeOfCharacter(typeOfEnemy);

                        cont++;
                        // break ends the search after one NPC so each accepted cell gets exactly
                        // one.
                        break;
                    }
                }
            }
           
        }
    }

    /// <summary>
    /// Places the first unspawned NPC on a child cell by index without checking whether that cell
    /// is free or walkable; if every NPC has spawned, nothing happens.
    /// </summary>
    public void SpawnEnemyAt(int typeOfEnemy, int idLocation)
    {

        for (int i = 0; i < NpcList.Count; i++)
        {

            if (!NpcList[i].GetComponent<Character>().hasSpawn)
            {
                NpcList[i].GetComponent<Character>().hasSpawn = true;

                NpcList[i].GetComponent<Character>().currentPositionCell = transform.GetChild(idLocation).GetComponent<WalkableNodeCell>().myFlatHexPoint;
                transform.GetChild(idLocation).gameObject.GetComponent<WalkableNodeCell>().isOcupied = true;
                NpcList[i].transform.position = gameObject.transform.GetChild(idLocation).transform.position + characterVecCompensator;
                NpcList[i].GetComponent<Character>().SetSortingLayer(transform.GetChild(idLocation).GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
                NpcList[i].GetComponent<Character>().SetTypeOfCharacter(typeOfEnemy);
                return;
            }
        }
   

    }

    /// <summary>
    /// Same placement by grid point, and it also sets canAction to true, which the index overload
    /// does not.
    /// </summary>
    public void SpawnEnemyAt(int typeOfEnemy, FlatHexPoint pointOfSpawn)
    {
        

        for (int i = 0; i < NpcList.Count; i++)
        {

            if (!NpcList[i].GetComponent<Character>().hasSpawn)
            {
                NpcList[i].GetComponent<Character>().hasSpawn = true;

                NpcList[i].GetComponent<Character>().currentPositionCell = pointOfSpawn;
                grid[pointOfSpawn].GetComponent<WalkableNodeCell>().isOcupied = true;
                NpcList[i].transform.position = grid[pointOfSpawn].transform.position + characterVecCompensator;
                NpcList[i].GetComponent<Character>().SetSortingLayer(grid[pointOfSpawn].GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
                NpcList[i].GetComponent<Character>().SetTypeOfCharacter(typeOfEnemy);
                NpcList[i].GetComponent<Character>().canAction = true;
                return;
            }
        }


    }




    /// <summary>
    /// Refills PointsInRange with in-grid neighbours that are walkable and not lava, ignoring
    /// occupancy; it shares that list with UpdatePointsInRange and IsPlayerInRange.
    /// </summary>
    public void UpdatePointsNeighbours(GameObject thisCharacter)
    {
        PointsInRange.Clear();
        FlatHexPoint postion = thisCharacter.GetComponent<Character>().currentPositionCell;
        foreach (FlatHexPoint tempPoint in grid.GetNeighbors(postion))
        {

            if (grid[tempPoint].GetComponent<WalkableNodeCell>().isWalkable && !grid[tempPoint].GetComponent<WalkableNodeCell>().isLava)
            {
                PointsInRange.Add(tempPoint);
            }

        }
    }
}
