/*
 * Checks the board's turn rules by driving a loaded scene through text commands: Board sets up the
 * player, Spawn places enemies through the generator's SpawnEnemyAt, Click and Type feed clicks,
 * button presses and waits, and the asserts then read cell flags, positions, health, the selected
 * ability and the count labels on the equipment buttons. Board must run before anything else in a
 * test, and several tests call it again midway to start over on a new board. Game time passes only
 * during a wait command, so every assert about a walk, an attack or the enemies' turn comes after
 * a wait long enough for it to finish.
 */
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The board: the player's click and the enemies' turn, on a loaded scene with the player
/// and the enemies put in place through the game's own public methods.
/// </summary>
public class BoardTests : GameTest
{
    // The player stands near the middle of the board, the enemies north of it.
    static readonly FlatHexPoint Middle = Scene.PointOf(3, 3);

    /// <summary>
    /// Adding (0, steps) keeps X at 0, so every North point lies on a straight hex line through
    /// Middle; the hunter test below counts offsets with X == 0 as such a line.
    /// </summary>
    static FlatHexPoint North(int steps) => Middle + new FlatHexPoint(0, steps);

    /// <summary>
    /// Turns a flat-hex point back into the child index that SpawnEnemyAt takes; X / 2 is integer
    /// division, so columns 0 and 1 share a row offset, 2 and 3 the next: point (2, 1) gives (1 +
    /// 1) * BoardWidth + 2.
    /// </summary>
    static int ChildOf(FlatHexPoint point) => (point.Y + point.X / 2) * Scene.BoardWidth + point.X;

    WalkableNodeCell Cell(FlatHexPoint point) => scene.Generator.GetGrid()[point].GetComponent<WalkableNodeCell>();

    /// <summary>A fresh scene in play with the player (3 hearts) at point, free to move.</summary>
    void Board(FlatHexPoint point)
    {
        Start();
        scene.Manager.GameplayUIHolder.SetActive(true);
        // The player's cell is marked occupied by hand, as a walk does, so that the tests on freed
        // cells start from a consistent board.
        scene.Player.currentPositionCell = point;
        Cell(point).isOcupied = true;
        scene.Player.healthPoints = 3;
        scene.Player.maxHealthPoints = 3;
        // Last, so no click is accepted before the player and its hearts are in place; the second
        // test shows that with this off a click does nothing.
        scene.Generator.SetPlayerCanMove(true);
    }

    Character Spawn(int kind, FlatHexPoint point)
    {
        scene.Generator.SpawnEnemyAt(kind, ChildOf(point));
        // First throws when no spawned enemy stands on the point, so a refused spawn fails the
        // test right here rather than at a later assert.
        return scene.Enemies.First(e => e.hasSpawn && e.currentPositionCell == point);
    }

    /// <summary>
    /// Returns what the command printed, which the chest test searches for the chest text.
    /// </summary>
    string Click(FlatHexPoint point) => Type("click " + point.X + " " + point.Y);

    /// <summary>
    /// Killed enemies drop out of this count, as their hasSpawn turns false in the attack tests.
    /// </summary>
    int SpawnedEnemies => scene.Enemies.Count(e => e.hasSpawn);

    /// <summary>
    /// The count label is the button's child 1; the jump button's count is read from child 2
    /// instead.
    /// </summary>
    string CountOn(GameObject button) => button.transform.GetChild(1).GetComponent<Text>().text;

    [Fact]
    public void WalksOneStepATurnWithEnemiesNearAndTheWholePathOnAClearedFloor()
    {
        Board(Middle);
        // Far away but alive, so the floor isn't cleared and each click walks only one step before
        // the enemies' turn.
        var enemy = Spawn(1, Scene.PointOf(7, 10));
        Click(North(4));
        Type("wait 2");
        // One step, then the enemy's turn: it comes one cell nearer, and the player may click again.
        Assert.Equal(North(1), scene.Player.currentPositionCell);
        Assert.False(Cell(Middle).isOcupied);
        Assert.True(Cell(North(1)).isOcupied);
        Assert.Equal(Scene.PointOf(7, 9), enemy.currentPositionCell);
        Click(North(2));
        Type("wait 2");
        Assert.Equal(North(2), scene.Player.currentPositionCell);

        // No enemies this time: one click walks the whole four-cell path, and another walks it
        // back.
        Board(Middle);
        Click(North(4));
        Type("wait 2");
        Assert.Equal(North(4), scene.Player.currentPositionCell);
        Click(Middle);
        Type("wait 2");
        Assert.Equal(Middle, scene.Player.currentPositionCell);
    }

    [Fact]
    public void ClicksAreIgnoredWhileThePlayerCantMoveOrAPanelIsOpenAndOnCellsOutOfReach()
    {
        Board(Middle);
        scene.Generator.SetPlayerCanMove(false);
        Click(North(1));
        Type("wait 1");
        Assert.Equal(Middle, scene.Player.currentPositionCell);

        scene.Generator.SetPlayerCanMove(true);
        // Pressed twice: the first press opens the panel, which blocks the click, and the second
        // closes it so the checks below start with the board usable again.
        Type("press PressSKills");
        Click(North(1));
        Type("wait 1");
        Assert.Equal(Middle, scene.Player.currentPositionCell);
        Type("press PressSKills");

        // A closed cell and a cell walled in by closed cells can't be reached.
        Cell(North(2)).isWalkable = false;
        // North(4) itself stays walkable, but with every neighbour closed there is no path to it.
        foreach (var around in scene.Generator.GetGrid().GetNeighbors(North(4)))
        {
            Cell(around).isWalkable = false;
        }
        Click(North(2));
        Click(North(4));
        Type("wait 1");
        Assert.Equal(Middle, scene.Player.currentPositionCell);
    }

    [Fact]
    public void AttacksAnAdjacentEnemyAndOnlyAnAdjacentOne()
    {
        Board(Middle);
        // Two cells away, so clicking it neither hurts it nor makes the player walk toward it.
        var far = Spawn(1, North(2) + FlatHexPoint.NorthEast);
        Click(far.currentPositionCell);
        Type("wait 1");
        Assert.Equal(1, far.healthPoints);
        Assert.Equal(Middle, scene.Player.currentPositionCell);

        var near = Spawn(1, North(1));
        // Adjacent: one attack kills it and frees its cell, and the player stays where it was.
        Click(North(1));
        Type("wait 2");
        Assert.False(near.hasSpawn);
        Assert.False(Cell(North(1)).isOcupied);
        Assert.Equal(Middle, scene.Player.currentPositionCell);
    }

    [Fact]
    public void JumpsOnAValidCellAndRefusesAnInvalidOne()
    {
        Board(Middle);
        Spawn(1, Scene.PointOf(7, 10));
        Type("press PressJump");
        // One cell is too near for a jump: the click is refused but ability 1 stays selected for
        // the next click.
        Click(North(1));
        Type("wait 1");
        Assert.Equal(Middle, scene.Player.currentPositionCell);
        Assert.Equal(1, scene.Manager.GetAbilitySelected());

        Click(North(2));
        Type("wait 2");
        Assert.Equal(North(2), scene.Player.currentPositionCell);
        Assert.False(scene.Manager.hasAbilitySelected);
        Assert.Equal("5", scene.Manager.ButtonJump.transform.GetChild(2).GetComponent<Text>().text);
        Assert.False(Cell(North(2)).gameTargetsPlayer.activeSelf);
    }

    [Fact]
    public void ThrowsAHolyGrenadeOnAValidCellAndRefusesAnInvalidOne()
    {
        Board(Middle);
        var enemy = Spawn(1, North(3));
        // Index 2 gives a holy grenade: its button reads 1 until the throw and 0 after it; index 1
        // is knives, 0 the crossbow and 3 the stun grenade, as the later tests show.
        scene.Manager.IncreaseNumberOfGivenEquipmentNumber(2);
        Type("press PressHolyGrenade");
        Click(North(1));
        Type("wait 1");
        Assert.Equal(2, scene.Manager.GetAbilitySelected());
        Assert.Equal("1", CountOn(scene.Manager.ButtonExplosiveGrenade));

        Click(North(2));
        // The shadow shows the blast is still on at 0.3 s; after the longer wait it is gone and
        // the enemy one cell past the target is dead.
        Type("wait 0.3");
        Assert.True(Cell(North(2)).gameExplosionShadow.activeSelf);
        Type("wait 2");
        Assert.False(Cell(North(2)).gameExplosionShadow.activeSelf);
        Assert.False(enemy.hasSpawn);
        Assert.Equal("0", CountOn(scene.Manager.ButtonExplosiveGrenade));
        Assert.False(scene.Manager.hasAbilitySelected);
    }

    [Fact]
    public void ThrowsKnivesAndShootsTheCrossbowOnlyAtAnEnemyInRange()
    {
        Board(Middle);
        var enemy = Spawn(1, North(2));
        Spawn(1, Scene.PointOf(7, 10));
        scene.Manager.IncreaseNumberOfGivenEquipmentNumber(1);
        Type("press PressKnives");
        // In range but empty, then out of range: the selection stays.
        Click(North(1) + FlatHexPoint.NorthEast);
        Click(North(4));
        Type("wait 1");
        Assert.Equal(3, scene.Manager.GetAbilitySelected());
        Assert.Equal("3", CountOn(scene.Manager.ButtonKnives));

        Click(North(2));
        Type("wait 2");
        Assert.False(enemy.hasSpawn);
        Assert.Equal("2", CountOn(scene.Manager.ButtonKnives));

        enemy = Spawn(1, North(3));
        scene.Manager.IncreaseNumberOfGivenEquipmentNumber(0);
        Type("press PressCrossbow");
        Click(North(2));
        // North(2) is empty and this cell is off the line through the player, so neither shot is
        // fired.
        Click(North(3) + FlatHexPoint.NorthEast);
        Type("wait 1");
        Assert.Equal(4, scene.Manager.GetAbilitySelected());
        Click(North(3));
        Type("wait 2");
        Assert.False(enemy.hasSpawn);
        Assert.Equal("2", CountOn(scene.Manager.ButtonCrossbow));
    }

    [Fact]
    public void ThrowsAStunGrenadeOnAValidCellAndRefusesAnInvalidOne()
    {
        Board(Middle);
        var enemy = Spawn(1, North(3));
        scene.Manager.IncreaseNumberOfGivenEquipmentNumber(3);
        Type("press PressStunGrenade");
        Click(North(1));
        Type("wait 1");
        Assert.Equal(5, scene.Manager.GetAbilitySelected());

        Click(North(3));
        Type("wait 2");
        // Stunned for 4 turns; the enemies' turn that followed took one.
        Assert.True(enemy.isStunned);
        Assert.Equal(3, enemy.stunTimer);
        Assert.Equal(North(3), enemy.currentPositionCell);
        Assert.Equal("0", CountOn(scene.Manager.ButtonStunGrenade));
    }

    [Fact]
    public void OpensAChestWhenTheWalkReachesIt()
    {
        Board(Middle);
        // Far away, so the floor is not cleared and the walk toward the chest stops after one
        // step.
        Spawn(1, Scene.PointOf(7, 10));
        Cell(North(2)).isChest = true;
        Cell(North(2)).isOcupied = true;
        // Two cells away with an enemy left: one step toward it, the chest stays shut.
        Click(North(2));
        Type("wait 2");
        Assert.Equal(North(1), scene.Player.currentPositionCell);
        Assert.True(Cell(North(2)).isChest);

        // Fixes the random draw so the chest's reward is the same on every run.
        Type("seed 1");
        var shown = Click(North(2)) + Type("wait 0.5", "show");
        Assert.False(Cell(North(2)).isChest);
        Assert.Equal(North(2), scene.Player.currentPositionCell);
        Assert.True(scene.Manager.ChestOpenAudio.isPlaying);
        var counts = new[] { scene.Manager.ButtonCrossbow, scene.Manager.ButtonKnives, scene.Manager.ButtonExplosiveGrenade, scene.Manager.ButtonStunGrenade }
            .Select(CountOn).ToArray();
        Assert.Contains(counts, c => c == "3" || c == "1");
        // The show command's output must list the chest text starting with a plus sign, that is
        // the reward just given.
        Assert.Contains("ChestInfoText \"+", shown);
        Type("wait 3");
        Assert.False(scene.Manager.ChestInfoText.activeSelf);

        // The first step's side attack kills the last enemy, and the walk goes on onto the chest.
        Board(Middle);
        // Next to the start but off the path, so it is killed by the side attack of the first step
        // rather than by a click on it.
        Spawn(1, Middle + FlatHexPoint.NorthWest);
        Cell(North(2)).isChest = true;
        Click(North(2));
        Type("wait 2");
        Assert.Equal(0, SpawnedEnemies);
        Assert.Equal(North(2), scene.Player.currentPositionCell);
        Assert.False(Cell(North(2)).isChest);
        Assert.True(scene.Manager.ChestInfoText.activeSelf);
    }

    [Theory]
    [InlineData(1, 1, 0, "hit")]
    [InlineData(1, 3, 0, "closer")]
    [InlineData(2, 1, 0, "hit")]
    [InlineData(2, 3, 0, "hit")]
    [InlineData(3, 2, 0, "hit")]
    [InlineData(4, 3, 2, "summons 1")]
    [InlineData(4, 3, 1, "walks")]
    [InlineData(5, 3, 2, "hit")]
    [InlineData(6, 4, 0, "hit")]
    [InlineData(7, 1, 0, "hit")]
    [InlineData(8, 4, 0, "hit")]
    [InlineData(8, 4, 4, "casts")]
    [InlineData(9, 1, 0, "stays")]
    [InlineData(10, 1, 4, "summons 4")]
    [InlineData(10, 3, 4, "hit")]
    [InlineData(10, 4, 0, "hit")]
    [InlineData(11, 3, 0, "jumps next")]
    [InlineData(11, 1, 0, "hit")]
    public void EachKindTakesItsTurnAsNpcBehaviourSays(int kind, int stepsNorth, int spawnTimer, string action)
    {
        Board(Middle);
        var enemy = Spawn(kind, North(stepsNorth));
        // Set after the spawn and before the enemies' turn, so the kind's timed actions can be
        // forced: at 0 none is due.
        enemy.spawnDemonTimer = spawnTimer;
        scene.Generator.DoNPCTurn();
        Type("wait 2");

        var distance = enemy.currentPositionCell.DistanceFrom(Middle);
        // Only a hit costs a heart, taking the player from 3 to 2.
        Assert.Equal(action == "hit" ? 2 : 3, scene.Player.healthPoints);
        // Summons n means n new enemies beside the caster: (10, 1, 4, "summons 4") expects 5
        // spawned enemies and the timer back at 0.
        if (action != "casts") Assert.Equal(action.StartsWith("summons") ? 1 + int.Parse(action.Split(' ')[1]) : 1, SpawnedEnemies);
        if (action == "closer") Assert.Equal(stepsNorth - 1, distance);
        if (action == "walks") Assert.Equal(1, enemy.currentPositionCell.DistanceFrom(North(stepsNorth)));
        if (action == "jumps next") Assert.Equal(1, distance);
        if (action == "stays" || action == "hit") Assert.Equal(North(stepsNorth), enemy.currentPositionCell);
        if (action == "casts" || action.StartsWith("summons")) Assert.Equal(0, enemy.spawnDemonTimer);
        // Boss 3 at a timer of 4 either summons or jumps.
        if (action == "casts") Assert.True(SpawnedEnemies == 2 ^ enemy.currentPositionCell != North(stepsNorth));
        // The turn is over: the player may click again.
        Click(Middle + FlatHexPoint.South);
        Type("wait 1");
        Assert.Equal(Middle + FlatHexPoint.South, scene.Player.currentPositionCell);
    }

    [Fact]
    public void AHunterWalksToAFiringSpotWorkedOutBeforeItMovesThenShoots()
    {
        Board(Middle);
        // Off every straight line through the player; one step puts it on one.
        var hunter = Spawn(2, North(3) + FlatHexPoint.NorthEast);
        scene.Generator.DoNPCTurn();
        Type("wait 1");
        Assert.Equal(3, scene.Player.healthPoints);
        var offset = hunter.currentPositionCell - Middle;
        // In these coordinates the three straight lines through the player are X == 0, Y == 0 and
        // X == -Y.
        Assert.True(offset.X == 0 || offset.Y == 0 || offset.X == -offset.Y);

        scene.Generator.DoNPCTurn();
        Type("wait 1");
        // On the second turn the hunter is already in line and shoots: 3 hearts down to 2.
        Assert.Equal(2, scene.Player.healthPoints);
    }

    [Fact]
    public void AStunnedEnemyLosesItsTurnAndADeadPlayerStaysLocked()
    {
        Board(Middle);
        var enemy = Spawn(1, North(1));
        enemy.isStunned = true;
        // A timer of 1 costs the enemy just this turn: it does not attack, and the stun is gone
        // afterwards.
        enemy.stunTimer = 1;
        scene.Generator.DoNPCTurn();
        Type("wait 1");
        Assert.Equal(3, scene.Player.healthPoints);
        Assert.False(enemy.isStunned);

        scene.Player.healthPoints = 1;
        // One heart left, so the adjacent enemy's hit brings the player to 0.
        scene.Generator.DoNPCTurn();
        Type("wait 1");
        Assert.Equal(0, scene.Player.healthPoints);
        Click(Middle + FlatHexPoint.South);
        Type("wait 1");
        // At 0 hearts the click is ignored and the player stays on Middle.
        Assert.Equal(Middle, scene.Player.currentPositionCell);
    }

    [Fact]
    public void TheStairsAppearAndReachingThemAddsTheTimeLeftToTheFloorScore()
    {
        // The end cell, child 81.
        var stairs = Scene.PointOf(1, 10);
        Board(stairs + FlatHexPoint.South + FlatHexPoint.South);
        scene.Generator.StartCountingDungeonTime(50);
        Type("wait 3.5");
        // 3.5 seconds count down three whole seconds: 50 - 3 = 47.
        Assert.Equal(47, scene.Generator.GetDungeonTimeCounter());

        scene.Generator.SetEntrancePoint();
        Assert.True(Cell(stairs).isEntrance);
        Click(stairs);
        // On the stairs from 0.4 s, past the count's next second at 0.5 s, and before the next
        // floor is built behind the black fader at 0.9 s.
        Type("wait 0.7");
        Assert.Equal(stairs, scene.Player.currentPositionCell);
        // 100 for not being hit, 100 less the 2 steps, 47 of time and 100 for a cleared floor.
        Assert.Equal(100 + 98 + 47 + 100, scene.Manager.GetCurrentScore());
        // Still 47 though the next second passed: reaching the stairs stopped the count.
        Assert.Equal(47, scene.Generator.GetDungeonTimeCounter());
    }

    [Fact]
    public void APentagramExplodesOnThePlayerOnlyNextToItAndRaisesADemonOnlyOnAFreeCell()
    {
        Board(Middle);
        Cell(North(2)).SetExplosivePentagram();
        // Two cells away, so the explosion doesn't reach the player.
        Type("wait 1");
        Assert.Equal(3, scene.Player.healthPoints);
        Cell(North(1)).SetExplosivePentagram();
        Assert.True(Cell(North(1)).gameExplosivePentagram.activeSelf);
        Type("wait 1");
        Assert.Equal(2, scene.Player.healthPoints);
        Assert.False(Cell(North(1)).gameExplosivePentagram.activeSelf);

        // The player occupies Middle, so only the pentagram on the free cell raises a demon, of
        // kind 1, and that cell becomes occupied.
        Cell(Middle).SetPentagramOfSpawn();
        Cell(North(2)).SetPentagramOfSpawn();
        Type("wait 1");
        Assert.Equal(1, SpawnedEnemies);
        Assert.Equal(1, scene.Enemies.Single(e => e.hasSpawn).typeOfCharacter);
        Assert.True(Cell(North(2)).isOcupied);
    }
}
