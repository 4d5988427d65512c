/*
 * Animates a character's ranged attacks on the hex grid: a holy grenade, a thrown knife, and the
 * start of a crossbow shot. The grenade and knife coroutines spend one move from the score, block
 * player input while the attack plays if the thrower is the player, turn the character toward the
 * target, and tween a projectile for a time that grows with grid distance. They then apply hits
 * through GetHitFrom and advance the training-dungeon counters on the game manager. After a short
 * pause, a player's attack hands control to DoNPCTurn while enemies remain; once no enemies are
 * left, input is re-enabled and cooldowns are refreshed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Gamelogic;
using Gamelogic.Grids;

public partial class Character : MonoBehaviour
{
    /// <summary>
    /// The grenade flies 0.09 s per node of real distance, so a target 4 nodes away lands after
    /// 0.36 s, and then hits the target cell and all of its neighbours.
    /// </summary>
    IEnumerator ThrowHEat(Vector3 targetLocation, FlatHexPoint thisPoint)
    {
        currentNumberOfMovesScore--;
        gameManager.holygrenadesUsed++;
        // The counter is saved on every throw, so the achievement totals carry over between
        // sessions.
        ES2.Save(gameManager.holygrenadesUsed, "main.txt?tag=holygrenadesUsed");
        // These thresholds are checked on every throw, so UnlockAchievement is called again on
        // each throw past 10 or 50.
        if (gameManager.holygrenadesUsed >= 10)
        {
            gameManager.gameObject.GetComponent<Achievements>().UnlockAchievement("ACHIEVEMENT_ID_HOLY_GRENADE_10");
        }
        if (gameManager.holygrenadesUsed >= 50)
        {
            gameManager.gameObject.GetComponent<Achievements>().UnlockAchievement("ACHIEVEMENT_ID_HOLY_GRENADE_50");
        }
        if (isPlayer)
        {
            gameGenerator.SetPlayerCanMove(false);
        }
        // Resetting the grenade to the character's local origin makes each throw start from the
        // thrower.
        characterGrenadeHE.transform.localPosition = new Vector2(0, 0);

        int numberOfNodesAway = gameGenerator.RealDistanceFromPoints(currentPositionCell, thisPoint);

        if ((targetLocation - transform.position).x >= 0)
        {
            transform.SetLocalRotationY(0);
        }
        else
        {
            transform.SetLocalRotationY(180);
        }
        // The explosion effect is placed 10 units below the landing point before it is shown.
        characterGrenadeHE_Effect.transform.position = targetLocation - new Vector3(0,10,0);
        characterGrenadeHE.SetActive(true);
        // The Bezier path has four points: the start, two control points from GetFirstBezierPoint
        // and GetSecondBezierPoint with 3, and the target.
        LTBezierPath path = new LTBezierPath(new Vector3[] {characterGrenadeHE.transform.position, GetFirstBezierPoint(characterGrenadeHE.transform.position, targetLocation, 3),  GetSecondBezierPoint(characterGrenadeHE.transform.position, targetLocation, 3), targetLocation});

        LeanTween.move(characterGrenadeHE, path.pts, 0.09f * numberOfNodesAway).setOrientToPath2d(false);

        // The wait equals the tween duration, so the explosion plays at the moment the grenade
        // lands.
        yield return new WaitForSeconds(0.09f * numberOfNodesAway);
        
        float timeToShake = 0.2f;
        // The camera shakes toward (1.5, 0, -10) with easeShake, repeated twice.
        LeanTween.move(Camera.main.gameObject, new Vector3(1.5f, 0, -10), timeToShake).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(2);
        gameManager.grenadeExplosion.Play();
        characterGrenadeHE_Effect.SetActive(true);

        // The count stops at 2 and only grows inside the training dungeon.
        if(gameManager.tutholyGrenadesUse < 2 && gameManager.IsTrainingDungeon())
        {
            gameManager.tutholyGrenadesUse++;

            if(gameManager.tutholyGrenadesUse >= 2)
            {
                gameManager.Tutorial2HolyGrenade.transform.GetChild(0).GetComponent<Image>().sprite = gameManager.CheckMarkSprites[1];

                // When all five tutorial goals are met, every counter is reset and the entrance
                // point is set.
                if (gameManager.tutcrossbowHits >= 3 && gameManager.tutknivesHits >= 3 && gameManager.tutholyGrenadesUse >= 2 && gameManager.tutstunGrenadesUse >= 2 && gameManager.tutjump >= 1)
                {
                    gameManager.tutcrossbowHits = 0;
                    gameManager.tutknivesHits = 0;
                    gameManager.tutholyGrenadesUse = 0;
                    gameManager.tutstunGrenadesUse = 0;
                    gameManager.tutjump = 0;
                    gameGenerator.SetEntrancePoint();
                }
            }
        }

        gameGenerator.GetGrid()[thisPoint].GetComponent<WalkableNodeCell>().SetExplosinoShadow();
        
        if (gameGenerator.HasEnemyInPointAndSpawned(thisPoint))
        {
            gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().GetHitFrom(this.gameObject, 1, 4);
        }
        // Splash damage: every neighbouring cell that holds a spawned enemy takes the same hit as
        // the centre.
        foreach (var n in gameGenerator.GetGrid().GetNeighbors(thisPoint))
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(n))
            {
                gameGenerator.ReturnEnemyNPCinPoint(n).GetComponent<Character>().GetHitFrom(this.gameObject, 1, 4);
            }
        }

        characterGrenadeHE.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // If an NPC threw and enemies remain, neither branch runs. If no enemies remain, input is
        // re-enabled whoever threw.
        if (!gameGenerator.NoEnemiesNPC() && isPlayer)
        {
            DoNPCTurn();
        }
        else if(gameGenerator.NoEnemiesNPC())
        {
            gameGenerator.SetPlayerCanMove(true);
            gameManager.RefreshCooldowns();
        }
    }
    /// <summary>
    /// The target is the cell position raised by 25 units. The throw sound plays before the
    /// coroutine starts.
    /// </summary>
    public void SetThrowKnive(FlatHexPoint thisPoint)
    {
        gameManager.KniveThrowAudio().Play();
        Vector3 targetPosition = gameGenerator.GetGrid()[thisPoint].transform.position + new Vector3(0, 25, 0);
        StartCoroutine(ThrowKnive(targetPosition, thisPoint));
    }
    /// <summary>
    /// The knife flies in a straight line at 0.08 s per node and hits one cell only, with arguments
    /// 1 and 3.
    /// </summary>
    IEnumerator ThrowKnive(Vector3 targetLocation, FlatHexPoint thisPoint)
    {
        currentNumberOfMovesScore--;
        if (isPlayer)
        {
            gameGenerator.SetPlayerCanMove(false);
        }
        characterKniveThrow.transform.localPosition = new Vector2(0, 0);

        int numberOfNodesAway = gameGenerator.RealDistanceFromPoints(currentPositionCell, thisPoint);

        Vector3 dir = targetLocation - transform.position;

        if (dir.x >= 0)
        {
            transform.SetLocalRotationY(0);
        }
        else
        {
            transform.SetLocalRotationY(180);
        }
        // The sprite is rotated to the direction angle minus 45 degrees; for example, a target
        // straight to the right gives -45.
        Quaternion rot = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 45, Vector3.forward);

        characterKniveThrow.transform.rotation = rot;

        characterKniveThrow.SetActive(true);

        LeanTween.move(characterKniveThrow, targetLocation, 0.08f * numberOfNodesAway);
        yield return new WaitForSeconds(0.08f * numberOfNodesAway);

        // A character of type 9 gets the dummy sound and effect and can count toward the knife
        // tutorial. Any other type gets the impact sound and blood.
        if (gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter == 9)
        {
            
            gameManager.dummyHitAudio.Play();
            gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().dummyHitEffect.GetComponent<ParticleSystem>().Play();
            if (gameManager.tutknivesHits < 3 && gameManager.IsTrainingDungeon())
            {
                gameManager.tutknivesHits++;

                if(gameManager.tutknivesHits >= 3)
                {
                    gameManager.Tutorial2Knives.transform.GetChild(0).GetComponent<Image>().sprite = gameManager.CheckMarkSprites[1];

                    if (gameManager.tutcrossbowHits >= 3 && gameManager.tutknivesHits >= 3 && gameManager.tutholyGrenadesUse >= 2 && gameManager.tutstunGrenadesUse >= 2 && gameManager.tutjump >= 1)
                    {
                        gameManager.tutcrossbowHits = 0;
                        gameManager.tutknivesHits = 0;
                        gameManager.tutholyGrenadesUse = 0;
                        gameManager.tutstunGrenadesUse = 0;
                        gameManager.tutjump = 0;
                        gameGenerator.SetEntrancePoint();
                    }
                }
            }
        }
        else
        {
            gameManager.GetProjectileImpactForKnive().Play();
            gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
        }

        // The hit is applied in both branches, after the effects have played.
        gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().GetHitFrom(this.gameObject, 1, 3);
        
        characterKniveThrow.SetActive(false);

        // This pause is 0.3 s, compared with 0.5 s after a grenade, before the turn hand-off
        // below.
        yield return new WaitForSeconds(0.3f);
        if (!gameGenerator.NoEnemiesNPC() && isPlayer)
        {
            DoNPCTurn();
        }
        else if (gameGenerator.NoEnemiesNPC())
        {
            gameGenerator.SetPlayerCanMove(true);
            gameManager.RefreshCooldowns();
        }
    }
    /// <summary>
    /// Uses the same 25-unit raised target as the knife and passes it to the SetCrossbow coroutine.
    /// </summary>
    public void SetUseCrossbow(FlatHexPoint thisPoint)
    {
        gameManager.boltShotAudio.Play();
        Vector3 targetPosition = gameGenerator.GetGrid()[thisPoint].transform.position + new Vector3(0, 25, 0);
        StartCoroutine(SetCrossbow(targetPosition, thisPoint));
    }
}
