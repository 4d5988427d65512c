/*
 * Drives Character.GetHitFrom either by calling it directly or through typed commands (click,
 * wait, show, press) that let the game's own turns deliver the hit. Each test calls Start first,
 * then places the player with PlacePlayer and enemies with Spawn. It then checks cell occupancy,
 * sprites, the hearts text, saved ES2 counters and leaderboard reports. Most tests end by
 * asserting Host.Errors is empty, so an error logged during the scripted turns also fails them.
 */
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Character.GetHitFrom, the one place damage lands: enemies die with the death of their kind and
/// the damage, the player loses hearts and at the last one the run ends with the lose panel.
/// </summary>
public class CharacterHitTests : GameTest
{
    // Puts the player on the cell at (column, row) with the given health out of max, in play and free to move.
    void PlacePlayer(int column, int row, int health, int max)
    {
        // Switching on the gameplay UI puts the scene in the in-play state without going through
        // the menus.
        scene.Manager.GameplayUIHolder.SetActive(true);
        scene.Player.currentPositionCell = Scene.PointOf(column, row);
        // The assignment above only changes the player's own record, so the grid cell is marked
        // occupied by hand; the isOcupied checks below depend on this flag.
        scene.Generator.GetGrid()[scene.Player.currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = true;
        scene.Player.healthPoints = health;
        scene.Player.maxHealthPoints = max;
        // Refreshes the hearts after the direct field writes; with 2 of 3 the show output reads
        // "hearts: ♥♥♡".
        scene.Manager.UpdatePlayerHealth();
        scene.Generator.SetPlayerCanMove(true);
    }

    // Spawns an enemy of that kind on the cell at (column, row) and returns it.
    Character Spawn(int kind, int column, int row)
    {
        // SpawnEnemyAt takes a flat child index, row * BoardWidth + column; with a width of 8, (3,
        // 4) becomes child 35.
        scene.Generator.SpawnEnemyAt(kind, row * Scene.BoardWidth + column);
        // Finds the new enemy by its cell among those with hasSpawn set; Last takes the final
        // match in scene.Enemies order and throws if none landed there.
        return scene.Enemies.Last(e => e.hasSpawn && e.currentPositionCell == Scene.PointOf(column, row));
    }

    /// <summary>
    /// Used to check that a death frees its cell and that a cell the player takes stays occupied.
    /// </summary>
    WalkableNodeCell CellOf(Character character) =>
        scene.Generator.GetGrid()[character.currentPositionCell].GetComponent<WalkableNodeCell>();

    /// <summary>
    /// The click command wants the grid point's X and Y, not column and row, so the point is
    /// converted first.
    /// </summary>
    string Click(int column, int row)
    {
        var point = Scene.PointOf(column, row);
        return Type("click " + point.X + " " + point.Y);
    }

    [Fact]
    public void HittingAnEnemyKillsItWithItsDeathShownAndItsCellFreed()
    {
        Start();
        PlacePlayer(3, 3, 3, 3);
        var archer = Spawn(2, 3, 4);
        // The show listing names each enemy by kind, so its presence here and absence later tracks
        // the death.
        Assert.Contains("enemy kind 2", Type("show"));

        Click(3, 4);
        Type("wait 0.2");
        // The checks are split in time: at 0.2 s the enemy is gone from play and its main sprite
        // is replaced by body parts, and only a second later are its shadow and listing gone.
        Assert.False(archer.hasSpawn);
        Assert.False(CellOf(archer).isOcupied);
        Assert.False(archer.characterMainSprite.activeSelf);
        // Either body part may be the one shown, so both are accepted.
        Assert.True(archer.demonBodyPart1.activeSelf || archer.demonBodyPart3.activeSelf);

        var screen = Type("wait 1", "show");
        Assert.DoesNotContain("enemy kind 2", screen);
        Assert.False(archer.characterShadowSprite.activeSelf);
        // The kill is also persisted under the demonsKilled tag.
        Assert.Equal(1, ES2.Load<int>("main.txt?tag=demonsKilled"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnEnemysHitTakesAHeart()
    {
        Start();
        PlacePlayer(3, 3, 3, 3);
        // The warrior is two rows north, so the step to (3, 4) puts it beside the player.
        Spawn(1, 3, 5);

        // One step north, then the warrior's turn: it stands next to the player and strikes.
        Click(3, 4);
        var screen = Type("wait 2", "show");

        // One heart lost of three; the test expects 90 from GetCurrentBeingHitScore, the no-damage
        // flag cleared and the hero sprite switched to heroSprites[1].
        Assert.Contains("hearts: ♥♥♡", screen);
        Assert.Equal(2, scene.Player.healthPoints);
        Assert.Equal(90, scene.Player.GetCurrentBeingHitScore());
        Assert.False(scene.Manager.hasNotTakeDamage);
        Assert.Equal(scene.Player.heroSprites[1], scene.Player.characterMainSprite.GetComponent<SpriteRenderer>().sprite);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheLastHeartLostShowsTheLosePanelAndSavesAndReportsTheBestScore()
    {
        Start();
        PlacePlayer(3, 3, 1, 3);
        // In a fresh start this score is the only one, so the lose panel shows it as both score
        // and best, saves it under score1 and reports it to the dungeon 1 leaderboard.
        scene.Manager.SetCurrentScore(730);
        Spawn(1, 3, 5);

        Click(3, 4);
        var screen = Type("wait 2", "show");

        Assert.Contains("LosePanel \"Score: 730\" \"Your best: 730\"", screen);
        Assert.Contains("hearts: ♡♡♡", screen);
        Assert.Equal(730, ES2.Load<int>("main.txt?tag=score1"));
        Assert.Contains("score LEADERBOARD_ID_DUNGEON_1 730", Social.Reports);
        Assert.False(scene.Player.characterMainSprite.activeSelf);
        // Losing clears the saved-game flag, so the run cannot be continued.
        Assert.False(ES2.Load<bool>("main.txt?tag=hasSavedGame"));

        // Input stays locked.
        Click(3, 3);
        Type("wait 1");
        // The player is still on (3, 4), where the step before the hit left it, so the click back
        // to (3, 3) was ignored.
        Assert.Equal(Scene.PointOf(3, 4), scene.Player.currentPositionCell);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ABossHealthBarFollowsItsHits()
    {
        Start();
        PlacePlayer(0, 0, 3, 3);
        // Each tuple is (kind, its bar, the hearts that bar holds full); two hits of 1 must leave
        // hearts - 2 full, for kind 8 that is 20 - 2 = 18.
        var bars = new[] { (6, scene.Manager.Boss1HealthHolder, 10), (7, scene.Manager.Boss2HealthHolder, 14),
            (8, scene.Manager.Boss3HealthHolder, 20), (10, scene.Manager.Boss4HealthHolder, 14) };
        var column = 0;
        foreach (var (kind, holder, hearts) in bars)
        {
            // Bosses go on row 6, one column apart, so no two share a cell.
            var boss = Spawn(kind, column++, 6);
            boss.GetHitFrom(scene.Player.gameObject, 1, 1);
            boss.GetHitFrom(scene.Player.gameObject, 1, 2);

            Assert.True(holder.activeSelf);
            var full = Enumerable.Range(0, holder.transform.childCount)
                .Count(i => holder.transform.GetChild(i).GetComponent<Image>().sprite == scene.Manager.spritesHearts[0]);
            Assert.Equal(hearts - 2, full);
            Assert.True(boss.hasSpawn);
        }
    }

    [Fact]
    public void TheTrainingDummyNeverDies()
    {
        Start();
        PlacePlayer(3, 3, 3, 3);
        var dummy = Spawn(9, 3, 4);
        // With 1 health, this hit of 1 would kill any other kind; the dummy must stay spawned, on
        // its occupied cell, and uncounted.
        dummy.healthPoints = 1;

        dummy.GetHitFrom(scene.Player.gameObject, 1, 4);

        Assert.True(dummy.hasSpawn);
        Assert.True(CellOf(dummy).isOcupied);
        Assert.True(dummy.characterMainSprite.activeSelf);
        Assert.Equal(0, scene.Manager.demonsKilled);
        Assert.Contains("enemy kind 9", Type("show"));
    }

    [Fact]
    public void EachKindDiesTheDeathThatFitsTheDamage()
    {
        Start();
        PlacePlayer(0, 0, 3, 3);

        // the possessed man drops his sword and shows the knife body
        var possessed = Spawn(11, 1, 6);
        // The third argument picks the death shown: 3 gives the possessed man's knife body, 2 the
        // warrior's arrow body and 4 the witch's grenade burst.
        possessed.GetHitFrom(scene.Player.gameObject, 1, 3);
        Assert.False(possessed.characterWeaponSprite.activeSelf);
        Assert.True(possessed.demonWarriorArrowKniveBody.activeSelf);
        Assert.Equal(possessed.possessedMenDeathSprites[4], possessed.demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().sprite);

        // the warrior has its own body for an arrow
        var warrior = Spawn(1, 2, 6);
        warrior.GetHitFrom(scene.Player.gameObject, 1, 2);
        Assert.Equal(warrior.warriorDemonArrowKniveSprites[0], warrior.demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().sprite);

        // a witch caught in a holy grenade blast bursts into its own four parts, and counts as a witch
        var witch = Spawn(3, 3, 6);
        witch.GetHitFrom(scene.Player.gameObject, 1, 4);
        Assert.True(witch.demonBodyPart5.activeSelf);
        Assert.Equal(witch.demonsMeleeDeathSprites[20], witch.demonBodyPart5.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(1, ES2.Load<int>("main.txt?tag=witchesKilled"));

        // a boss fades out with its death sound and its bar empty
        var boss = Spawn(7, 4, 6);
        // One health, so this single hit of 1 kills the boss.
        boss.healthPoints = 1;
        boss.GetHitFrom(scene.Player.gameObject, 1, 6);
        Assert.True(scene.Manager.bossDeathAudio.isPlaying);
        // The fade takes time, so alpha is only checked after a second.
        Type("wait 1");
        Assert.Equal(0f, boss.characterMainSprite.GetComponent<SpriteRenderer>().color.a);
        Assert.DoesNotContain(Enumerable.Range(0, 14), i =>
            scene.Manager.Boss2HealthHolder.transform.GetChild(i).GetComponent<Image>().sprite == scene.Manager.spritesHearts[0]);

        // Possessed man, warrior, witch and boss make four saved kills.
        Assert.Equal(4, ES2.Load<int>("main.txt?tag=demonsKilled"));
        Assert.DoesNotContain(scene.Enemies, e => e.hasSpawn);
    }

    [Fact]
    public void TheDeadTakeNoMoreHits()
    {
        Start();
        PlacePlayer(3, 3, 1, 3);
        var archer = Spawn(2, 5, 5);

        archer.GetHitFrom(scene.Player.gameObject, 1, 1);
        archer.GetHitFrom(scene.Player.gameObject, 1, 1);
        // The second hit on the dead archer changes nothing, so demonsKilled stays 1.
        Assert.Equal(1, scene.Manager.demonsKilled);

        scene.Player.GetHitFrom(archer.gameObject, 1, 2);
        scene.Player.GetHitFrom(archer.gameObject, 1, 2);
        Assert.Equal(0, scene.Player.healthPoints);
        // The player at one health dies on the first hit; the second leaves health at 0 and the
        // score at the 90 that one hit gave.
        Assert.Equal(90, scene.Player.GetCurrentBeingHitScore());
    }

    // Gives the player a skill learned in the skill panel (the flag PressLearnSkill sets).
    void Learn(string skillFlag)
    {
        // These flags are private instance fields, so they are set by reflection; a misspelt name
        // makes GetField return null and SetValue throw.
        typeof(GameManager).GetField(skillFlag, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(scene.Manager, true);
    }

    [Fact]
    public void AJumpKillLeavesTheCellToThePlayer()
    {
        Start();
        PlacePlayer(3, 3, 3, 3);
        Learn("hasJumpKill");
        var archer = Spawn(2, 3, 5);

        // PressJump arms the jump; the click on the archer two rows north lands there, and with
        // hasJumpKill the cell passes to the player still marked occupied.
        Type("press PressJump");
        Click(3, 5);
        Type("wait 2");

        Assert.False(archer.hasSpawn);
        Assert.Equal(Scene.PointOf(3, 5), scene.Player.currentPositionCell);
        Assert.True(CellOf(scene.Player).isOcupied);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DemonSlayerHealsOnTheFirstKillOfATurnOnly()
    {
        Start();
        // The player starts at one heart: three kills in one turn must heal only one heart, and
        // the saved vampiric count is 1, not 3.
        PlacePlayer(3, 3, 1, 3);
        Learn("hasDemonSlayer");
        Learn("hasDemonKiller");
        // The arc attack of Demon Killer takes the two warriors beside the one struck: three kills in one turn.
        Spawn(1, 3, 4);
        foreach (var flank in new[] { FlatHexPoint.NorthWest, FlatHexPoint.NorthEast })
        {
            var point = scene.Player.currentPositionCell + flank;
            // Spawn takes (column, row), and the row of a grid point is Y + X / 2, the same
            // conversion DungeonTests.ChildOf uses.
            Spawn(1, point.X, point.Y + point.X / 2);
        }

        Click(3, 4);
        var screen = Type("wait 2", "show");

        Assert.Equal(3, scene.Manager.demonsKilled);
        Assert.Contains("hearts: ♥♥♡", screen);
        Assert.Equal(1, ES2.Load<int>("main.txt?tag=vampiric"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AChargeKillsTheEnemyAheadWithItsMessageAndPlayGoesOn()
    {
        Start();
        PlacePlayer(3, 3, 3, 3);
        Learn("hasChargeAttack");
        var warrior = Spawn(1, 3, 5);

        // The first step north lands next to the warrior, which the charge strikes.
        Click(3, 6);
        Type("wait 0.5");
        Assert.False(warrior.hasSpawn);
        // The "CHARGE!" text must be on one of the active player message objects.
        Assert.Contains(scene.Manager.PlayerMessageTexts, m => m.activeSelf && m.GetComponent<TMPro.TextMeshPro>().text == "CHARGE!");
        Type("wait 1");
        Click(2, 6);
        Type("wait 1");
        // The later move to (2, 6) shows the charge left movement free.
        Assert.Equal(Scene.PointOf(2, 6), scene.Player.currentPositionCell);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AShieldBlockCountsAndFiresTheHolyRayBack()
    {
        Start();
        PlacePlayer(3, 3, 3, 3);
        Learn("hasShield");
        Learn("hasHolyShield");
        var archer = Spawn(2, 3, 5);

        // A step south keeps the player in the archer's line; its arrow is blocked.
        Click(3, 2);
        Type("wait 2");
        // The block is counted both in memory and in the save; health stays 3, and the ray sent
        // back kills the archer.
        Assert.Equal(1, scene.Manager.shieldBlocks);
        Assert.Equal(1, ES2.Load<int>("main.txt?tag=shieldBlocks"));
        Assert.Equal(3, scene.Player.healthPoints);
        Assert.False(archer.hasSpawn);
        Click(3, 3);
        Type("wait 1");
        Assert.Equal(Scene.PointOf(3, 3), scene.Player.currentPositionCell);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ACharacterDrawsInTheSortingOrderOfItsCell()
    {
        Start();
        var enemy = Spawn(1, 2, 7);

        // Characters take the sortingOrder of the cell sprite beneath them, for the main sprite
        // and the body parts alike.
        var order = CellOf(enemy).gameSprite.GetComponent<SpriteRenderer>().sortingOrder;
        Assert.Equal(order, enemy.characterMainSprite.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(order, enemy.demonBodyPart5.GetComponent<SpriteRenderer>().sortingOrder);
    }
}
