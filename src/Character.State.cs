/*
 * Extends the Character component with flashbang throwing, the angel shield, turn-by-turn stun
 * countdown, health changes, type setup and two per-character score counters. A throw runs as a
 * coroutine: the player is locked out of moving while the grenade flies along a curve, then
 * enemies on the target cell and its neighbours are stunned, and control passes either to the NPC
 * turn or back to the player. Stuns are set here as a turn count in stunTimer and counted down by
 * RefreshState, one per call. SetTypeOfCharacter maps a numeric type to a sprite, starting health
 * and, for some types, a boss health bar. BuildNPC replays that setup from a character's saved
 * fields to rebuild it on the grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Gamelogic;
using Gamelogic.Grids;

public partial class Character : MonoBehaviour {

    /// <summary>
    /// Both scores start at 100; ResetScoreStuff puts them back to 100, and each flashbang throw
    /// takes one off the move score.
    /// </summary>
    private int currentBeingHitScore = 100;
    private int currentNumberOfMovesScore = 100;


    #region ITEMS_METHODS

    /// <summary>
    /// The flight target sits 25 units above the clicked cell's position; the sound plays at once,
    /// before the coroutine's first frame.
    /// </summary>
    public void SendFlashbang(FlatHexPoint thisPoint)
    {
        gameManager.grenadeThrow.Play();
        Vector3 targetLocation = gameGenerator.GetGrid()[thisPoint].transform.position + new Vector3(0f, 25f, 0f);
        StartCoroutine(ThrowFlashbang(targetLocation, thisPoint));
    }

    private IEnumerator ThrowFlashbang(Vector3 targetLocation, FlatHexPoint thisPoint)
    {
        // A throw counts as a move for scoring, so every flashbang lowers the move score by one.
        currentNumberOfMovesScore--;

        gameManager.flashbangUsed++;
        // The running total is written through ES2 under the flashbangUsed tag in main.txt each
        // time, so the count persists between sessions.
        ES2.Save(gameManager.flashbangUsed, "main.txt?tag=flashbangUsed");

        // The check uses >=, so every throw from the tenth onward calls UnlockAchievement again,
        // not only the tenth.
        if (gameManager.flashbangUsed >= 10)
        {
            gameManager.gameObject.GetComponent<Achievements>().UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
        }
        

        if (isPlayer)
        {
            // The player stays locked until the end of this coroutine, which either hands over to
            // the NPC turn or unlocks again when no enemies remain.
            gameGenerator.SetPlayerCanMove(false);
        }

        // Puts the grenade back on the thrower before the curve is built from its current world
        // position.
        characterGrenadeStun.transform.localPosition = new Vector2(0f, 0f);

        // Flight time scales with hex distance: at 4 cells the tween and the wait below both take
        // 0.09 * 4 = 0.36 seconds; a throw at the thrower's own cell gives 0 and no visible
        // flight.
        int movesToMade = gameGenerator.RealDistanceFromPoints(currentPositionCell, thisPoint);

        // Faces the thrower toward the target: rotation 0 when the target is to the right or
        // straight above or below, 180 when it is to the left.
        if ( (targetLocation - transform.position ).x >= 0)
        {
            transform.SetLocalRotationY(0f);
        }
        else
        {
            transform.SetLocalRotationY(180f);
        }

        // The flash is placed 10 units below the flight target, which leaves it 15 units above the
        // cell itself.
        characterGrenadeStun_Effect.transform.position = targetLocation - new Vector3(0f, 10f, 0f);


        characterGrenadeStun.SetActive(true);


        // A cubic Bezier from the grenade's start to the target; the two inner control points come
        // from helper methods given the same endpoints and the value 3.
        LTBezierPath path = new LTBezierPath(new Vector3[]
        {
             characterGrenadeStun.transform.position,     GetFirstBezierPoint(characterGrenadeStun.transform.position, targetLocation, 3),    GetSecondBezierPoint(characterGrenadeStun.transform.position, targetLocation, 3),    targetLocation
        });

        LeanTween.move(characterGrenadeStun, path.pts, 0.09f * movesToMade).setOrientToPath2d(false);

        // Waits exactly the tween's duration, so the flash and stun steps below start as the
        // grenade arrives.
        yield return new WaitForSeconds(0.09f * movesToMade);

        characterGrenadeStun_Effect.SetActive(true);
        gameManager.grenadeFlash.Play();

        #region TUTORIAL
        // In the training dungeon, stun grenade uses count only up to 2; reaching 2 ticks that
        // tutorial item, and if every other tutorial goal is met too, all counters go back to zero
        // and the entrance point is set.
        if (gameManager.tutstunGrenadesUse < 2 && gameManager.IsTrainingDungeon())
        {
            gameManager.tutstunGrenadesUse++;
            if (gameManager.tutstunGrenadesUse >= 2)
            {
                gameManager.Tutorial2StunGrenade.transform.GetChild(0).GetComponent<Image>().sprite = gameManager.CheckMarkSprites[1];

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
        #endregion

        gameGenerator.GetGrid()[thisPoint].GetComponent<WalkableNodeCell>().SetExplosinoShadow();

        // Only an enemy that is both present and spawned on the target cell is stunned; types 6,
        // 7, 8 and 10 get 2 turns, every other type 4. Because RefreshState takes one off per
        // call, stunTimer 4 keeps the enemy stunned through four refreshes.
        if (gameGenerator.HasEnemyInPointAndSpawned(thisPoint))
        {
            if (gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter != 6
                && gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter != 7
                && gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter != 8
                && gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter != 10)
            {
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().isStunned = true;
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().stunTimer = 4;
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().characterStunEffect.SetActive(true);
            }
            else
            {
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().isStunned = true;
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().stunTimer = 2;
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().characterStunEffect.SetActive(true);
            }

        }

        // Each neighbouring cell with a spawned enemy is stunned as well; here types 6, 7 and 8
        // get 2 turns and all other types 4.
        foreach (FlatHexPoint fhp in gameGenerator.GetGrid().GetNeighbors(thisPoint))
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(fhp))
            {
                if (gameGenerator.ReturnEnemyNPCinPoint(fhp).GetComponent<Character>().typeOfCharacter != 6
                && gameGenerator.ReturnEnemyNPCinPoint(fhp).GetComponent<Character>().typeOfCharacter != 7
                && gameGenerator.ReturnEnemyNPCinPoint(fhp).GetComponent<Character>().typeOfCharacter != 8)
                {
                    gameGenerator.ReturnEnemyNPCinPoint(fhp).GetComponent<Character>().isStunned = true;
                    gameGenerator.ReturnEnemyNPCinPoint(fhp).GetComponent<Character>().stunTimer = 4;
                    gameGenerator.ReturnEnemyNPCinPoint(fhp).GetComponent<Character>().characterStunEffect.SetActive(true);
                }
                else
                {
                    gameGenerator.ReturnEnemyNPCinPoint(fhp).GetComponent<Character>().isStunned = true;
                    gameGenerator.ReturnEnemyNPCinPoint(fhp).GetComponent<Character>().stunTimer = 2;
                    gameGenerator.ReturnEnemyNPCinPoint(fhp).GetComponent<Character>().characterStunEffect.SetActive(true);
                }
            }
        }

        characterGrenadeStun.SetActive(false);

        // The half-second pause lets the flash play out before the turn changes hands.
        yield return new WaitForSeconds(.5f);
        // If enemies remain and the thrower is the player, the NPCs take their turn; with no
        // enemies left, the player can move again and cooldowns refresh. If enemies remain and the
        // thrower is not the player, neither branch runs.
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
    /// The new icon and the cooldown display are shown on every call; the shield itself only grows
    /// in (from 0.1 to full scale over 0.25 s) when it is not already up and the character still
    /// has health.
    /// </summary>
    public void ActivateShield()
    {
        gameManager.SetNewIconShow(1);
        if (!characterMagicShieldSprite.activeSelf && healthPoints > 0   )
        {
            gameManager.angelShieldUpAudio.Play();
            characterMagicShieldSprite.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            characterMagicShieldSprite.SetActive(true);
            LeanTween.scale(characterMagicShieldSprite, new Vector3(1f, 1f, 1f), 0.25f);
        }

        gameManager.MagicShieldCooldownShow.SetActive(true);
    }


    /// <summary>
    /// Shrinks the shield over 0.25 s and starts ShieldDown by name, so it can also be stopped by
    /// that name.
    /// </summary>
    public void DesactivateShield()
    {
        gameManager.angelShieldDownAudio.Play();
        gameManager.SetMagicShieldDepleted();
        LeanTween.scale(characterMagicShieldSprite, new Vector3(0.1f, 0.1f, 0.1f), 0.25f);
        StartCoroutine("ShieldDown");
    }

    IEnumerator ShieldDown()
    {
        // Waits as long as the shrink tween, so the sprite is only hidden once it has finished
        // shrinking.
        yield return new WaitForSeconds(0.25f);
        characterMagicShieldSprite.SetActive(false);
    }


    #endregion


    /// <summary>
    /// Called once per turn: takes one off a running stun and clears it at zero or below, so a stun
    /// of 2 ends on the second call. Non-player characters also get their action back here.
    /// </summary>
    public void RefreshState()
    {
        if (isStunned)
        {
            stunTimer = stunTimer - 1;
            if (stunTimer <= 0)
            {
                isStunned = false;
                stunTimer = 0;
                characterStunEffect.SetActive(false);
            }
        }

        if (!isPlayer)
        {
            canAction = true;
        }

    }

    /// <summary>
    /// Clears only the stun state and its effect; health and type are left as they are.
    /// </summary>
    public void ResetCharacter()
    {
        isStunned = false;
        stunTimer = 0;
        characterStunEffect.SetActive(false);
    }

    /// <summary>
    /// Caps the result at the maximum: with 2 of 3 health, restoring 5 gives 3, not 7. The health
    /// display is updated on either path.
    /// </summary>
    public void RestoreHealth(int healthToRestore)
    {
        if (healthPoints + healthToRestore > maxHealthPoints)
        {
            healthPoints = maxHealthPoints;
        }
        else
        {
            healthPoints += healthToRestore;
        }

        gameManager.UpdatePlayerHealth();
    }

    /// <summary>
    /// Raises current and maximum health together, so the gap between them stays the same.
    /// </summary>
    public void IncreaseMaxHealth()
    {
        maxHealthPoints += 1;
        healthPoints += 1;
        gameManager.UpdatePlayerHealth();
    }

    /// <summary>
    /// Clears demonSlayerCounter before the grid runs the NPC turn.
    /// </summary>
    private void DoNPCTurn()
    {
        demonSlayerCounter = 0;
        gameGenerator.DoNPCTurn();
    }

    /// <summary>
    /// Sets the main sprite back to opaque white, the shadow back to alpha 96/255, and turns both
    /// on, undoing any earlier fade or hiding. The sprite index is type minus one. An unknown type
    /// is still stored but keeps its old sprite and health.
    /// </summary>
    public void SetTypeOfCharacter(int typeOfCharacter)
    {
        characterMainSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        characterMainSprite.SetActive(true);
        characterShadowSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 96f/255f);
        characterShadowSprite.SetActive(true);

        this.typeOfCharacter = typeOfCharacter;
        switch (typeOfCharacter)
        {
            case 1: //slayer
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[0];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                break;
            case 2: //demon sorcerer
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[1];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                break;
            case 3: //demon crossbower
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[2];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                break;
            case 4: //demon corruptor
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[3];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                spawnDemonTimer = 0;
                break;
            case 5:  //demon harasser
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[4];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                spawnDemonTimer = 0;
                break;
            case 6:  //demon boss 1
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[5];
                characterWeaponSprite.SetActive(false);
                // Only boss type 6 turns on a health bar holder here; types 7, 8 and 10 only have
                // their boss health value set.
                gameManager.Boss1HealthHolder.SetActive(true);
                healthPoints = 10;
                gameManager.SetBoss1Health(healthPoints);
                break;
            case 7:  //demon boss 2
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[6];
                characterWeaponSprite.SetActive(false);
                healthPoints = 14;
                gameManager.SetBoss2Health(healthPoints);
                break;
            case 8:  //demon boss 3
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[7];
                characterWeaponSprite.SetActive(false);
                healthPoints = 20;
                gameManager.SetBoss3Health(healthPoints);
                // Types 4, 5, 8, 9 and 10 have their spawn timer set back to zero by this
                // overload.
                spawnDemonTimer = 0;
                break;
            case 9:  //demon Meat
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[8];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1000;
                spawnDemonTimer = 0;
                break;
            case 10:  //demon Egg
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[9];
                characterWeaponSprite.SetActive(false);
                healthPoints = 14;
                gameManager.SetBoss4Health(healthPoints);
                spawnDemonTimer = 0;
                break;
            case 11:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[10];
                characterWeaponSprite.SetActive(true);
                characterWeaponSprite.GetComponent<SpriteRenderer>().sprite = swordSprites[1];
                healthPoints = 1;
                break;
        }
    }


    /// <summary>
    /// Same sprite mapping and visual reset as the one-argument overload, but it takes health and
    /// spawn timer from the arguments, so a character can be rebuilt with saved values. The spawn
    /// timer is only applied to types 4, 5, 8 and 10.
    /// </summary>
    public void SetTypeOfCharacter(int typeOfCharacter, int hp, int spawnTimer)
    {
        characterMainSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        characterMainSprite.SetActive(true);
        characterShadowSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 96f/255f);
        characterShadowSprite.SetActive(true);

        this.typeOfCharacter = typeOfCharacter;
        switch (typeOfCharacter)
        {
            case 1: //slayer
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[0];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                break;
            case 2: //demon sorcerer
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[1];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                break;
            case 3: //demon crossbower
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[2];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                break;
            case 4: //demon corruptor
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[3];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                spawnDemonTimer = spawnTimer;
                break;
            case 5:  //demon harasser
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[4];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                spawnDemonTimer = spawnTimer;
                break;
            case 6:  //demon boss 1
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[5];
                characterWeaponSprite.SetActive(false);
                gameManager.Boss1HealthHolder.SetActive(true);
                healthPoints = hp;
                gameManager.SetBoss1Health(healthPoints);
                break;
            case 7:  //demon boss 2
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[6];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                gameManager.SetBoss2Health(healthPoints);
                break;
            case 8:  //demon boss 3
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[7];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                gameManager.SetBoss3Health(healthPoints);
                spawnDemonTimer = spawnTimer;
                break;
            case 9:  //demon Meat
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[8];
                characterWeaponSprite.SetActive(false);
                // Type 9 keeps a fixed 1000 health and a zero spawn timer here too, ignoring hp
                // and spawnTimer.
                healthPoints = 1000;
                spawnDemonTimer = 0;
                break;
            case 10:  //demon Egg
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[9];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                gameManager.SetBoss4Health(healthPoints);
                spawnDemonTimer = spawnTimer;
                break;
            case 11:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[10];
                characterWeaponSprite.SetActive(true);
                characterWeaponSprite.GetComponent<SpriteRenderer>().sprite = swordSprites[1];
                healthPoints = hp;
                break;
        }
    }

    /// <summary>
    /// Only runs for characters flagged as spawned: marks the cell occupied, places the character
    /// on that cell plus the grid's offset, and replays the type setup with its current health and
    /// spawn timer.
    /// </summary>
    public void BuildNPC()
    {

        if (hasSpawn)
        {
            gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = true;

            this.transform.position = gameGenerator.GetGrid()[currentPositionCell].transform.position + gameGenerator.characterVecCompensator;

            SetTypeOfCharacter(typeOfCharacter, healthPoints, spawnDemonTimer);

            // SetTypeOfCharacter leaves the stun effect alone, so a stunned character has to have
            // it turned back on here.
            if (isStunned)
            {
                characterStunEffect.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Returns 0 to 5 for the six neighbour directions, clockwise from North. A pair that are not
    /// neighbours also gives 0, the same as North.
    /// </summary>
    private int GetDirectionOfTheMovementBetweenTwoPoins(FlatHexPoint pointA, FlatHexPoint pointB)
    {
        if (pointA + FlatHexPoint.North == (pointB))
        {
            return 0;
        }
        if (pointA + FlatHexPoint.NorthEast == (pointB))
        {
            return 1;
        }
        if (pointA + FlatHexPoint.SouthEast == (pointB))
        {
            return 2;
        }
        if (pointA + FlatHexPoint.South == (pointB))
        {
            return 3;
        }
        if (pointA + FlatHexPoint.SouthWest == (pointB))
        {
            return 4;
        }
        if (pointA + FlatHexPoint.NorthWest == (pointB))
        {
            return 5;
        }
        return 0;
    }

    /// <summary>
    /// Walks 1 to 5 steps along each direction in turn and returns that direction's index on the
    /// first match. If pointB is pointA plus three NorthEast steps, the North loop finds nothing,
    /// and the NorthEast loop matches at i = 2 and returns 1. The same point, or anything further
    /// than 5 steps or off these six lines, gives 0.
    /// </summary>
    private int GetDirectionOfTheMovementBetweenTwoPoinsMaxRange5(FlatHexPoint pointA, FlatHexPoint pointB)
    {
        FlatHexPoint tempPointA = pointA;
        for (int i = 0; i < 5; i++)
        {
            if (tempPointA + FlatHexPoint.North == (pointB))
            {
                return 0;
            }

            tempPointA = tempPointA + FlatHexPoint.North;
        }

        tempPointA = pointA;
        for (int i = 0; i < 5; i++)
        {
            if (tempPointA + FlatHexPoint.NorthEast == (pointB))
            {
                return 1;
            }

            tempPointA = tempPointA + FlatHexPoint.NorthEast;
        }

        tempPointA = pointA;
        for (int i = 0; i < 5; i++)
        {
            if (tempPointA + FlatHexPoint.SouthEast == (pointB))
            {
                return 2;
            }

            tempPointA = tempPointA + FlatHexPoint.SouthEast;
        }

        tempPointA = pointA;
        for (int i = 0; i < 5; i++)
        {
            if (tempPointA + FlatHexPoint.South == (pointB))
            {
                return 3;
            }

            tempPointA = tempPointA + FlatHexPoint.South;
        }

        tempPointA = pointA;
        for (int i = 0; i < 5; i++)
        {
            if (tempPointA + FlatHexPoint.SouthWest == (pointB))
            {
                return 4;
            }

            tempPointA = tempPointA + FlatHexPoint.SouthWest;
        }

        tempPointA = pointA;
        for (int i = 0; i < 5; i++)
        {
            if (tempPointA + FlatHexPoint.NorthWest == (pointB))
            {
                return 5;
            }

            tempPointA = tempPointA + FlatHexPoint.NorthWest;
        }

        return 0;
    }


    public void SetCurrentBeingHitScore(int newValue)
    {
        currentBeingHitScore = newValue;
    }

    public int GetCurrentBeingHitScore()
    {
        return currentBeingHitScore;
    }

    public void SetCurrentNumberOfMoveScore(int newValue)
    {
        currentNumberOfMovesScore = newValue;
    }

    public int GetCurrentNumberOfMovesScore()
    {
        return currentNumberOfMovesScore;
    }

    /// <summary>
    /// Puts both scores back to their starting value of 100.
    /// </summary>
    public void ResetScoreStuff()
    {
        currentBeingHitScore = 100;
        currentNumberOfMovesScore = 100;
    }
}
