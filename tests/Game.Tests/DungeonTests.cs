using System.Collections.Generic;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

/// <summary>
/// The dungeons GameGenerator builds: both trainings, the campaign's levels with their
/// boss and ending, and a run saved and continued.
/// </summary>
public class DungeonTests : GameTest
{
    // The board cell of child index child (row * 8 + column).
    static FlatHexPoint Point(int child) => Scene.PointOf(child % Scene.BoardWidth, child / Scene.BoardWidth);

    WalkableNodeCell Cell(int child) => scene.Generator.transform.GetChild(child).GetComponent<WalkableNodeCell>();

    string Click(int child) => Type("click " + Point(child).X + " " + Point(child).Y);

    List<Character> Spawned => scene.Enemies.Where(e => e.hasSpawn).ToList();

    // From the menu into dungeon 0..3 (a first press may only recommend training); the intro
    // panel's Start builds level 1.
    void StartRun(int dungeon)
    {
        Type("press PressPlayDungeon " + dungeon);
        if (scene.Manager.RecommendTrainingPanel.activeSelf)
        {
            Type("press PressPlayDungeon " + dungeon);
        }
        Type("wait 1.2", "press PressStartDungeon");
    }

    // Lava-free path from child 6 to child 81, by a search of its own.
    bool EndReachable()
    {
        var grid = scene.Generator.GetGrid();
        var seen = new HashSet<FlatHexPoint> { Point(6) };
        var open = new Queue<FlatHexPoint>(seen);
        while (open.Count > 0)
        {
            foreach (var next in grid.GetNeighbors(open.Dequeue()))
            {
                if (!grid[next].GetComponent<WalkableNodeCell>().isLava && seen.Add(next))
                {
                    open.Enqueue(next);
                }
            }
        }
        return seen.Contains(Point(81));
    }

    [Fact]
    public void TrainingOneIsPlayedToItsStairsIntoTrainingTwo()
    {
        Start();
        scene.Manager.SetBoss4Health(14);
        Type("press PressPlayTraining", "wait 1.2");
        Assert.False(scene.Manager.Boss4HealthHolder.activeSelf);
        Assert.Equal(new[] { 28, 41, 43 }, Spawned.Select(e => e.currentPositionCell).Select(p => ChildOf(p)).OrderBy(c => c));
        Assert.All(Spawned, e => Assert.Equal(9, e.typeOfCharacter));
        Assert.Equal(Point(6), scene.Player.currentPositionCell);
        Assert.False(Cell(81).isEntrance);

        // Between the dummies on 41 and 43: each step between 42 and 50 hits both, twice a double
        // attack and four side hits.
        Click(42);
        Type("wait 2");
        Click(50);
        Type("wait 1");
        Click(42);
        Type("wait 1");
        Assert.Equal(2, scene.Manager.dummyDoubleAttack);
        Assert.Equal(3, scene.Manager.dummySideHit);
        Assert.False(Cell(81).isEntrance);
        for (var i = 0; i < 3; i++)
        {
            Click(41);
            Type("wait 1");
        }

        // Every task met: the stairs open on 81 and lead to training 2.
        Assert.True(Cell(81).isEntrance);
        Click(81);
        var training2 = Type("wait 3", "show");
        Assert.Contains("CurrentLevelShow \"Training 2\"", training2);
        Assert.Contains("Tutorial2Weapons", training2);
        Assert.Equal(new[] { 34, 36, 38 }, Spawned.Select(e => ChildOf(e.currentPositionCell)).OrderBy(c => c));
        Assert.Equal(Point(6), scene.Player.currentPositionCell);
        Assert.False(Cell(81).isEntrance);
        Assert.Empty(Host.Errors);
    }

    static int ChildOf(FlatHexPoint point) => (point.Y + point.X / 2) * Scene.BoardWidth + point.X;

    [Fact]
    public void TrainingTwoIsPlayedToTheEndOfTrainingPanel()
    {
        Start();
        // Training 1's stairs count the first floor done, then lead here.
        Type("press PressPlayTraining", "wait 1.2");
        scene.Manager.trainingDungeonNumber = 1;
        // A jump left counted by an earlier training that was quit in stage 2 counts for nothing here.
        scene.Manager.tutjump = 1;
        Type("press GoToDungeonTraining2", "wait 1.2");

        // Three bolts from the start at the dummy four cells north, on 38.
        for (var i = 0; i < 3; i++)
        {
            Type("press PressCrossbow");
            Click(38);
            Type("wait 1");
        }
        Assert.Equal(3, scene.Manager.tutcrossbowHits);

        // Three knives from next to it, then both grenades of each kind at the row of dummies.
        Click(30);
        Type("wait 1");
        for (var i = 0; i < 3; i++)
        {
            Type("press PressKnives");
            Click(38);
            Type("wait 1");
        }
        foreach (var grenade in new[] { "PressHolyGrenade", "PressStunGrenade" })
        {
            for (var i = 0; i < 2; i++)
            {
                Type("press " + grenade);
                Click(36);
                Type("wait 1.5");
            }
        }
        Assert.Equal(3, scene.Manager.tutknivesHits);
        Assert.Equal(2, scene.Manager.tutholyGrenadesUse);
        Assert.Equal(2, scene.Manager.tutstunGrenadesUse);
        Assert.False(Cell(81).isEntrance);

        // The jump onto one of the cells the task counts (49, 56, 57), two cells away.
        Click(33);
        Type("wait 2", "press PressJump");
        Click(49);
        Type("wait 1");
        Assert.Equal(Point(49), scene.Player.currentPositionCell);
        Assert.True(Cell(81).isEntrance);

        Click(81);
        var end = Type("wait 2", "show");
        Assert.Contains("EndOfTrainingPanel", end);
        Assert.Contains(Social.Reports, r => r.Contains("ACHIEVEMENT_ID_BASIC_TRAINING"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ARunInEachDungeonGoesDownLevelsWithMoreOfItsEnemies()
    {
        Start();
        var sets = new[] { new[] { 1, 2, 3 }, new[] { 1, 2, 3, 11 }, new[] { 1, 2, 3, 4, 11 }, new[] { 1, 2, 3, 4, 5, 11 } };
        for (var dungeon = 0; dungeon < 4; dungeon++)
        {
            StartRun(dungeon);
            Type("wait 0.5");
            Assert.Equal(Point(6), scene.Player.currentPositionCell);
            Assert.True(Cell(81).isEntrance);
            Assert.Single(Spawned);

            // Down to level 6 by the stairs' level change: one enemy more every three levels.
            for (var level = 2; level <= 6; level++)
            {
                scene.Manager.SetBlackFaderGenerateNewDungeon();
                Type("wait 1.5");
                Assert.Equal(level, scene.Manager.GetCurrentDungeonLevel());
                Assert.Equal(1 + level / 3, Spawned.Count);
                Assert.All(Spawned, e => Assert.Contains(e.typeOfCharacter, sets[dungeon]));
                Assert.True(Cell(81).isEntrance);
                Assert.True(EndReachable());
            }
            Type("press PressOptionsButton", "press PressSaveAndQuitToMenu", "wait 1.5");
        }

        // Walking down level 1 of dungeon 0 as a player: a step a click, the enemy's turn between.
        StartRun(0);
        for (var i = 0; i < 60 && scene.Manager.GetCurrentDungeonLevel() == 1; i++)
        {
            Type("press CheatHealthButton");
            Click(81);
            Type("wait 1.5");
        }
        Assert.Equal(2, scene.Manager.GetCurrentDungeonLevel());
        Assert.Equal(Point(6), scene.Player.currentPositionCell);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EveryLevelKeepsThePathToItsEndAndPlacesItsCellsByTheRules()
    {
        Start();
        StartRun(3);
        var chests = 0;
        for (var seed = 1; seed <= 200; seed++)
        {
            var level = 1 + seed % 23;
            Type("seed " + seed);
            scene.Generator.GenerateNewDungeon(3, level);

            Assert.True(EndReachable(), "no way to the end with seed " + seed);
            Assert.Equal(Point(6), scene.Player.currentPositionCell);
            Assert.False(Cell(6).isLava);
            Assert.Equal(level < 23, Cell(81).isEntrance);
            Assert.Equal(level == 23, Cell(81).isEnding);
            Assert.False(Cell(81).isWalkable);
            Assert.Equal(level < 23 ? 1 + level / 3 : 1, Spawned.Count);
            var cells = Enumerable.Range(0, 88).Select(Cell).ToList();
            Assert.All(Spawned, e => Assert.True(Cell(ChildOf(e.currentPositionCell)).isWalkable));
            Assert.All(cells.Where(c => c.isLava || c.isChest), c => Assert.False(c.isWalkable));
            Assert.Equal(Spawned.Count + 1, cells.Count(c => c.isOcupied));
            Assert.InRange(cells.Count(c => c.isChest), 0, 1);
            chests += cells.Count(c => c.isChest);
        }
        // Now and then: some levels have their chest, most do not.
        Assert.InRange(chests, 30, 110);

        // The cells show what they hold from the next frame.
        Type("wait 0.1");
        Assert.All(Enumerable.Range(0, 88).Select(Cell), c => Assert.Equal((c.isLava, c.isEntrance, c.isEnding, c.isChest),
            (c.lavaSprite.activeSelf, c.entranceSprite.activeSelf, c.endingSprite.activeSelf, c.chestSprite.activeSelf)));
        Assert.Contains(Enumerable.Range(0, 88).Select(Cell), c => c.lavaSprite.activeSelf);
    }

    [Fact]
    public void OnLevel23TheBossOfEachDungeonGuardsTheEndingThatOpensWhenItDies()
    {
        Start();
        var bosses = new[] { 6, 7, 8, 10 };
        for (var dungeon = 0; dungeon < 4; dungeon++)
        {
            StartRun(dungeon);
            Type("wait 0.5");
            // Dungeon 0 goes down level by level; the others have their level 23 built at once.
            if (dungeon == 0)
            {
                for (var level = 2; level <= 23; level++)
                {
                    scene.Manager.SetBlackFaderGenerateNewDungeon();
                    Type("wait 1.2");
                }
                Assert.Contains("CurrentLevelShow \"Level 23\"", Type("show"));
            }
            else
            {
                scene.Generator.GenerateNewDungeon(dungeon, 23);
            }

            var boss = Assert.Single(Spawned);
            Assert.Equal(bosses[dungeon], boss.typeOfCharacter);
            Assert.True(Cell(81).isEnding);
            Assert.False(Cell(81).isWalkable);
            Click(81);
            Type("wait 1");
            Assert.Equal(Point(6), scene.Player.currentPositionCell);

            boss.GetHitFrom(scene.Player.gameObject, boss.healthPoints, 1);
            Type("wait 0.1");
            Assert.True(Cell(81).isWalkable);
            Click(81);
            var win = Type("wait 7", "show");
            Assert.Equal(Point(81), scene.Player.currentPositionCell);
            Assert.Contains("WinPanel", win);
            Assert.True(ES2.Load<bool>("main.txt?tag=hasDungeon" + (dungeon + 1) + "Done"));
            Type("press ContinueAfterWin", "wait 1.5");
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ARunSavedAndContinuedComesBackOnTheSameBoard()
    {
        Start(7);
        StartRun(2);
        Type("wait 0.5");
        for (var level = 2; level <= 9; level++)
        {
            scene.Manager.SetBlackFaderGenerateNewDungeon();
            Type("wait 1.2");
        }
        // The player one step off the start, an enemy stunned, a summoner's timer running.
        Click(14);
        Type("wait 2");
        Spawned[0].isStunned = true;
        Spawned[0].stunTimer = 2;
        Spawned[1].spawnDemonTimer = 1;
        Spawned[1].healthPoints = 3;
        var saved = Type("show");
        var cells = Enumerable.Range(0, 88).Select(i => (Cell(i).isWalkable, Cell(i).isLava, Cell(i).isEntrance, Cell(i).isEnding, Cell(i).isChest, Cell(i).isOcupied)).ToList();
        var enemies = scene.Enemies.Select(e => (e.hasSpawn, e.hasSpawn ? e.typeOfCharacter : 0, e.hasSpawn ? e.currentPositionCell : Point(0),
            e.hasSpawn ? e.healthPoints : 0, e.hasSpawn ? e.spawnDemonTimer : 0, e.isStunned, e.stunTimer)).ToList();
        Type("press PressOptionsButton", "press PressSaveAndQuitToMenu", "wait 1.5");

        Start(99);
        var continued = Type("press PressContinueButton", "wait 1.5", "show");
        Assert.Equal(saved.Substring(saved.IndexOf("hearts")), continued.Substring(continued.IndexOf("hearts")));
        Assert.Equal(cells, Enumerable.Range(0, 88).Select(i => (Cell(i).isWalkable, Cell(i).isLava, Cell(i).isEntrance, Cell(i).isEnding, Cell(i).isChest, Cell(i).isOcupied)));
        Assert.Equal(enemies, scene.Enemies.Select(e => (e.hasSpawn, e.hasSpawn ? e.typeOfCharacter : 0, e.hasSpawn ? e.currentPositionCell : Point(0),
            e.hasSpawn ? e.healthPoints : 0, e.hasSpawn ? e.spawnDemonTimer : 0, e.isStunned, e.stunTimer)));
        Assert.True(Spawned[0].characterStunEffect.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ABossLevelContinuedWaitsForTheBossAgainAndTheMenuClearsTheEnemies()
    {
        Start();
        StartRun(1);
        Type("wait 0.5");
        scene.Generator.GenerateNewDungeon(1, 23);
        Type("press PressOptionsButton", "press PressSaveAndQuitToMenu", "wait 1.5");

        Start();
        Type("press PressContinueButton", "wait 1.5");
        var boss = Assert.Single(Spawned);
        Assert.Equal(7, boss.typeOfCharacter);
        Assert.True(scene.Manager.Boss2HealthHolder.activeSelf);
        Type("wait 1");
        Assert.False(Cell(81).isWalkable);
        boss.GetHitFrom(scene.Player.gameObject, boss.healthPoints, 1);
        Type("wait 0.1");
        Assert.True(Cell(81).isWalkable);

        // Back on a boss level with a summoner's demons about, then lost: the menu takes every
        // enemy off the board, stun and all.
        scene.Generator.GenerateNewDungeon(1, 23);
        scene.Generator.SpawnEnemyAt(1, 40);
        Spawned[1].isStunned = true;
        scene.Player.GetHitFrom(Spawned[1].gameObject, scene.Player.healthPoints, 1);
        Type("wait 3", "press ReturnToMenu", "wait 1.5");
        Assert.Empty(Spawned);
        Assert.All(scene.Enemies, e => Assert.False(e.isStunned));
        Assert.All(scene.Enemies, e => Assert.False(e.characterMainSprite.activeSelf));
        Assert.Equal(1, Enumerable.Range(0, 88).Count(i => Cell(i).isOcupied));
        Type("wait 2");
        Assert.False(Cell(81).isWalkable);
        Assert.Empty(Host.Errors);
    }
}
