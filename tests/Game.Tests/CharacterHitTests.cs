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
    // Puts the player on the cell at (column, row) with the given health out of max.
    void PlacePlayer(int column, int row, int health, int max)
    {
        scene.Player.currentPositionCell = Scene.PointOf(column, row);
        scene.Generator.GetGrid()[scene.Player.currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = true;
        scene.Player.healthPoints = health;
        scene.Player.maxHealthPoints = max;
        scene.Manager.UpdatePlayerHealth();
    }

    // Spawns an enemy of that kind on the cell at (column, row) and returns it.
    Character Spawn(int kind, int column, int row)
    {
        scene.Generator.SpawnEnemyAt(kind, row * Scene.BoardWidth + column);
        return scene.Enemies.Last(e => e.hasSpawn && e.currentPositionCell == Scene.PointOf(column, row));
    }

    WalkableNodeCell CellOf(Character character) =>
        scene.Generator.GetGrid()[character.currentPositionCell].GetComponent<WalkableNodeCell>();

    [Fact]
    public void HittingAnEnemyKillsItWithItsDeathShownAndItsCellFreed()
    {
        Start();
        PlacePlayer(3, 3, 3, 3);
        var archer = Spawn(2, 3, 4);
        Assert.Contains("enemy kind 2", Type("show"));

        archer.GetHitFrom(scene.Player.gameObject, 1, 1);

        Assert.False(archer.hasSpawn);
        Assert.False(CellOf(archer).isOcupied);
        Assert.False(archer.characterMainSprite.activeSelf);
        Assert.True(archer.demonBodyPart1.activeSelf || archer.demonBodyPart3.activeSelf);
        var screen = Type("wait 1", "show");
        Assert.DoesNotContain("enemy kind 2", screen);
        Assert.False(archer.characterShadowSprite.activeSelf);
        Assert.Equal(1, ES2.Load<int>("main.txt?tag=demonsKilled"));
    }

    [Fact]
    public void AnEnemysHitTakesAHeart()
    {
        Start();
        PlacePlayer(3, 3, 3, 3);
        var warrior = Spawn(1, 3, 4);

        warrior.ActionAttackCharacter(scene.Player.gameObject);
        var screen = Type("wait 0.5", "show");

        Assert.Contains("hearts: ♥♥♡", screen);
        Assert.Equal(2, scene.Player.healthPoints);
        Assert.Equal(90, scene.Player.GetCurrentBeingHitScore());
        Assert.False(scene.Manager.hasNotTakeDamage);
        Assert.Equal(scene.Player.heroSprites[1], scene.Player.characterMainSprite.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void TheLastHeartLostShowsTheLosePanelAndSavesAndReportsTheBestScore()
    {
        Start();
        PlacePlayer(3, 3, 1, 3);
        scene.Manager.SetCurrentScore(730);
        var warrior = Spawn(1, 3, 4);

        warrior.ActionAttackCharacter(scene.Player.gameObject);
        var screen = Type("wait 2", "show");

        Assert.Contains("LosePanel", screen);
        Assert.Contains("Score: 730", scene.Manager.newScoreShow1.GetComponent<Text>().text);
        Assert.Contains("Your best: 730", scene.Manager.bestScoreShow1.GetComponent<Text>().text);
        Assert.Equal(730, ES2.Load<int>("main.txt?tag=score1"));
        Assert.Contains(Social.Reports, r => r.Contains("730"));
        Assert.False(scene.Player.characterMainSprite.activeSelf);
        Assert.False(ES2.Load<bool>("main.txt?tag=hasSavedGame"));
    }
}
