/*
 * Builds, for one character, a list of grid cells at a fixed pattern of offsets around that
 * character's current cell. A cell is kept only if it lies on the grid, is not a chest, lava,
 * entrance or ending cell, and HasEnemyInPointAndSpawned does not report true for it. The result
 * goes into the shared PointsInWarlockRange list rather than being returned. The list is cleared
 * and rebuilt on every call, so a reader sees only the pattern of the character passed most
 * recently. Each offset is a chain of unit steps added to the start cell, followed by the same
 * filter, so the pattern can be edited one block at a time.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using Gamelogic.Grids;
using Random = UnityEngine.Random;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{

    /// <summary>
    /// thisCharacter must carry a Character component, because every one of the 27 blocks reads
    /// currentPositionCell from it again. Each block walks its own route and either appends one
    /// point or appends nothing. The blocks run top to bottom, so their order sets the order of the
    /// entries in PointsInWarlockRange. At most 27 points can be added in one call.
    /// </summary>
    public void UpdatePointsInWarlockRange(GameObject thisCharacter)
    {
        // Clearing first stops a cell accepted in an earlier call, or for another character, from
        // lingering. If every cell in the pattern fails the filter, or lies off the grid, the list
        // is left empty.
        PointsInWarlockRange.Clear();
        FlatHexPoint testPoint;
        // testPoint is reset from the character's cell at the top of every block, so each route
        // starts at the character and not where the previous route ended.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        // With the step below, this gives the cell two South steps straight below the character.
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.South;
        // Contains comes first, and && stops at the first false test, so the grid indexer is
        // reached only for points on the board. An edge cell near the border is simply skipped.
        // Every cell on the grid must have a WalkableNodeCell component, because all four flags
        // are read through GetComponent on it.
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest && 
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Three South steps and then one SouthWest lands below and to the left, past the two-South
        // cell. The next block is the same route ending with SouthEast, which mirrors it across
        // the column through the character.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.SouthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Mirror of the route above: three South steps, then one SouthEast.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.SouthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Two South steps and then three SouthEast steps. At five steps, this is one of the
        // longest routes in the southern group. The next block mirrors it with three SouthWest
        // steps.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Mirror of the route above: two South steps, then three SouthWest.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // One South step and then two SouthWest steps reach a cell nearer the character than the
        // five-step route above. The next block mirrors it to the SouthEast.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Mirror of the route above: one South step, then two SouthEast.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.South;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // A single SouthEast step. Only three blocks take a single step: this one, SouthWest
        // further down and North near the end. No block takes a single South, NorthEast or
        // NorthWest step.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.SouthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Four SouthEast steps in a straight diagonal. This same cell is the start of the two bent
        // routes that turn off the end of that diagonal further down.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // A single SouthWest step, the mirror of the single SouthEast step above.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.SouthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Four SouthWest steps in a straight diagonal. This cell is the base of the two bent
        // routes that follow the SouthEast pair.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Goes out four SouthEast steps, then turns with North and NorthEast. The added steps do
        // not undo any earlier step, so this route ends past the tip of the diagonal rather than
        // on it.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.NorthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Here the final NorthWest step is the exact opposite of SouthEast, so it cancels one
        // diagonal step. For example, SouthEast ×4, North, NorthWest lands where SouthEast ×3 and
        // one North would. Editing either step changes which cell this block tests.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.NorthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Same idea on the SouthWest diagonal: the final NorthEast step is opposite to SouthWest
        // and cancels one of the four. The route therefore ends where SouthWest ×3 and one North
        // would.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.NorthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Four SouthWest steps, then North and NorthWest. None of these cancel, so this is the
        // far-left bend, mirroring the SouthEast ×4, North, NorthEast route.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.NorthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Two NorthWest steps. The two blocks after it branch from a three-step NorthWest leg, one
        // turning North and one turning SouthWest.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.NorthWest;
        testPoint += FlatHexPoint.NorthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Three NorthWest steps and then one North, bending the diagonal toward the column above
        // the character.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.NorthWest;
        testPoint += FlatHexPoint.NorthWest;
        testPoint += FlatHexPoint.NorthWest;
        testPoint += FlatHexPoint.North;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Three NorthWest steps and then one SouthWest, bending the same diagonal the other way.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.NorthWest;
        testPoint += FlatHexPoint.NorthWest;
        testPoint += FlatHexPoint.NorthWest;
        testPoint += FlatHexPoint.SouthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Two NorthEast steps, mirroring the two-NorthWest cell. The next two blocks mirror the
        // bent NorthWest routes.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.NorthEast;
        testPoint += FlatHexPoint.NorthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Three NorthEast steps and then North, the mirror of the NorthWest-then-North route.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.NorthEast;
        testPoint += FlatHexPoint.NorthEast;
        testPoint += FlatHexPoint.NorthEast;
        testPoint += FlatHexPoint.North;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Three NorthEast steps and then SouthEast, the mirror of the NorthWest-then-SouthWest
        // route.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.NorthEast;
        testPoint += FlatHexPoint.NorthEast;
        testPoint += FlatHexPoint.NorthEast;
        testPoint += FlatHexPoint.SouthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // A single North step, the last of the three one-step routes. It opens the northern group,
        // which is built around the column above the character.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.North;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Two North steps and then NorthEast. The next block is the same route ending with
        // NorthWest.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.NorthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Mirror of the route above: two North steps, then NorthWest.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.NorthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // Four North steps, the furthest straight-up cell tested. It is also the shared leg of the
        // two final routes.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // From four cells north, SouthWest then NorthWest steps the route off to the left. Neither
        // step is the opposite of North, so nothing cancels.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.SouthWest;
        testPoint += FlatHexPoint.NorthWest;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
        // The right-hand mirror of the route above and the last block. After it,
        // PointsInWarlockRange holds every accepted cell in the order the blocks appear.
        testPoint = thisCharacter.GetComponent<Character>().currentPositionCell;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.North;
        testPoint += FlatHexPoint.SouthEast;
        testPoint += FlatHexPoint.NorthEast;
        if (GetGrid().Contains(testPoint) && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isChest &&
            !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(testPoint)
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEntrance
            && !GetGrid()[testPoint].GetComponent<WalkableNodeCell>().isEnding)
            PointsInWarlockRange.Add(testPoint);
    }
}
