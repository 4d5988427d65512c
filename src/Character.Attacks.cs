/*
 * Melee, ranged, spell and boss attacks for a Character on a flat hex grid. Each public entry
 * point works out a target and starts a coroutine that faces the character toward the target,
 * plays LeanTween motion, audio and particles, waits, and then either damages the target through
 * its GetHitFrom or removes the player's angel shield. The coroutines share state held on
 * gameManager (tutorial counters, shield cooldown, audio sources) and on gameGenerator (grid
 * cells, enemy lookup, the player's move flag). When an NPC is the attacker, canAction is set back
 * to true once the attack resolves. Player melee then hands the turn to the NPCs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Gamelogic;
using Gamelogic.Grids;

public partial class Character : MonoBehaviour
{
    /// <summary>
    /// Waits half a second and then hides stunByJumpEffect, so whoever shows that effect only needs
    /// to start this coroutine to have it hidden again.
    /// </summary>
    IEnumerator DisableStunByJumpeffect()
    {
        yield return new WaitForSeconds(0.5f);
        stunByJumpEffect.SetActive(false);
    }

    /// <summary>
    /// Starts the side attack as a coroutine so that its timed waits do not block the caller.
    /// </summary>
    private void SideAttack(GameObject targetNPC)
    {
        StartCoroutine(SideAttackEnemyNPC(targetNPC));
    }

    /// <summary>
    /// A side hit never checks the angel shield and never passes the turn. It only lunges, plays
    /// the effects and applies one hit after 0.15 s. Unlike AttackEnemyNPC, it leaves the move
    /// counter and the player's move flag untouched.
    /// </summary>
    private IEnumerator SideAttackEnemyNPC(GameObject targetNPC)
    {
        // The sprite is mirrored by turning it 180° about Y when IsMoveLeftOrRight reports true
        // for the attacker's and target's cells, and reset to 0° otherwise.
        if (IsMoveLeftOrRight(currentPositionCell, targetNPC.GetComponent<Character>().currentPositionCell))
        {
            this.transform.SetLocalRotationY(180);
        }
        else
        {
            this.transform.SetLocalRotationY(0);
        }

        Vector3 vectorDestination = targetNPC.transform.position;

        // The lunge goes to the target's position in 0.12 s and returns with a single ping-pong
        // loop, so the character ends where it started.
        LeanTween.move(this.gameObject, vectorDestination, 0.12f).setLoopPingPong(1);

        Vector3 differenceVector = vectorDestination - transform.position;
        var angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        // Characters of type 9 get a dummy hit effect and a fixed sound instead of blood and a
        // random sound, and they drive the tutorial's side-hit goal.
        if (targetNPC.GetComponent<Character>().typeOfCharacter == 9) // Training dungeon player1
        {
            targetNPC.GetComponent<Character>().dummyHitEffect.GetComponent<ParticleSystem>().Play();
            gameManager.playerMeleeAttackAudio[0].Play();
            // The counter only rises while it is below 3 and the training dungeon is active, so it
            // stops at 3 and extra hits change nothing.
            if (gameManager.dummySideHit < 3 && gameManager.IsTrainingDungeon())
            {
                gameManager.dummySideHit++;
                if (gameManager.dummySideHit >= 3)
                {
                    gameManager.Tutorial1SideAttackLeft.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite =
                        gameManager.CheckMarkSprites[1];
                    // The tutorial is finished only when all three goals are met: two double
                    // attacks, three side hits and three frontal hits. The counters are then
                    // zeroed before the entrance point is set, so the check cannot fire twice.
                    if (gameManager.dummyDoubleAttack >= 2 && gameManager.dummySideHit >= 3 && gameManager.dummyFrontalHit >= 3)
                    {
                        gameManager.dummyDoubleAttack = 0;
                        gameManager.dummySideHit = 0;
                        gameManager.dummyFrontalHit = 0;
                        gameGenerator.SetEntrancePoint();
                    }
                }
            }
        }
        else
        {
            // The attacker's side picks the sound pool: a random player swing or a random demon
            // swing.
            if (isPlayer)
            {
                gameManager.playerMeleeAttackAudio.RandomItem().Play();
            }
            else
            {
                gameManager.demonsMeleeAttackAudio.RandomItem().Play();
            }

            targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
        }

        // The damage is held back 0.15 s so it lands just after the 0.12 s lunge reaches the
        // target.
        yield return new WaitForSeconds(0.15f);
        // The last argument of GetHitFrom differs by attack kind across this class: 1 for melee, 2
        // for arrows, 5 for spells and boss weapons, and 6 for the holy beam.
        targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
        yield return new WaitForSeconds(0.1f);
    }


    /// <summary>
    /// Starts the full frontal attack as a coroutine. That coroutine also handles the turn handoff
    /// once the hit resolves.
    /// </summary>
    public void ActionAttackCharacter(GameObject targetNPC)
    {
        StartCoroutine(AttackEnemyNPC(targetNPC));
    }

    /// <summary>
    /// A frontal attack resolves as follows. For a player attacker, it spends a move and locks
    /// movement, then lunges and plays effects unless the angel shield will absorb the hit. After
    /// 0.15 s it applies either damage or shield loss, adds splash damage when the player has the
    /// demon killer, and after another 0.1 s passes control on.
    /// </summary>
    private IEnumerator AttackEnemyNPC(GameObject targetNPC)
    {
        // The move is spent and input is locked before any animation starts, so the player cannot
        // act again while the attack is still playing out.
        if (isPlayer)
        {
            currentNumberOfMovesScore--;
            gameGenerator.SetPlayerCanMove(false);
        }

        if (IsMoveLeftOrRight(currentPositionCell, targetNPC.GetComponent<Character>().currentPositionCell))
        {
            this.transform.SetLocalRotationY(180);
        }
        else
        {
            this.transform.SetLocalRotationY(0);
        }

        Vector3 vectorDestination = targetNPC.transform.position;

        LeanTween.move(this.gameObject, vectorDestination, 0.12f).setLoopPingPong(1);

        Vector3 differenceVector = vectorDestination - transform.position;
        var angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // Hit effects play unless the target is the player, the angel shield is owned and its
        // cooldown is 0 or below. In that one case the hit is absorbed silently.
        if (!targetNPC.GetComponent<Character>().isPlayer || !gameManager.HasAngelShield() ||
            gameManager.GetMagicShieldCooldown() > 0)
        {
            if (targetNPC.GetComponent<Character>().typeOfCharacter == 9) // Training dungeon player1
            {
                gameManager.playerMeleeAttackAudio[0].Play();
                targetNPC.GetComponent<Character>().dummyHitEffect.GetComponent<ParticleSystem>().Play();

                // Same tutorial rule as the side attack, but for the frontal-hit counter: it stops
                // at 3 and only counts inside the training dungeon.
                if (gameManager.dummyFrontalHit < 3 && gameManager.IsTrainingDungeon())
                {
                    gameManager.dummyFrontalHit++;
                    if (gameManager.dummyFrontalHit >= 3)
                    {
                        gameManager.Tutorial1FrontalAttacksLeft.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>()
                            .sprite =
                            gameManager.CheckMarkSprites[1];
                        if (gameManager.dummyDoubleAttack >= 2 && gameManager.dummySideHit >= 3 &&
                            gameManager.dummyFrontalHit >= 3)
                        {
                            gameManager.dummyDoubleAttack = 0;
                            gameManager.dummySideHit = 0;
                            gameManager.dummyFrontalHit = 0;
                            gameGenerator.SetEntrancePoint();
                        }
                    }
                }
            }
            else
            {
                if (isPlayer)
                {
                    gameManager.playerMeleeAttackAudio.RandomItem().Play();
                }
                else
                {
                    gameManager.demonsMeleeAttackAudio.RandomItem().Play();
                }

                targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
            }
        }

        yield return new WaitForSeconds(0.15f);
        // This condition is the exact negation of the one above. So every attack either plays hit
        // effects and deals damage, or plays nothing and removes the shield, never both.
        if (targetNPC.GetComponent<Character>().isPlayer && gameManager.HasAngelShield() &&
            gameManager.GetMagicShieldCooldown() <= 0)
        {
            targetNPC.GetComponent<Character>().DesactivateShield();
        }
        else
        {
            targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
        }

        // With the demon killer, a player's frontal attack also strikes the two cells that flank
        // the attack direction, using the direction between the attacker's cell and the target's
        // cell.
        if (isPlayer)
        {
            if (gameManager.HasDemonKiller())
            {
                DealDamageToNPCInNeibours(GetDirectionOfTheMovementBetweenTwoPoins(currentPositionCell, targetNPC.GetComponent<Character>().currentPositionCell));
            }
        }
        yield return new WaitForSeconds(0.1f);
        // NPC attackers get their action flag back only after the full 0.25 s of waits, so they
        // cannot start a new action mid-swing.
        if (!isPlayer)
        {
            canAction = true;
        }

        // If enemies remain and the player attacked, the NPCs take their turn. If none remain,
        // cooldowns refresh and the player may move again. An NPC attacker with enemies remaining
        // does neither here.
        if (!gameGenerator.NoEnemiesNPC() && isPlayer)
        {
            DoNPCTurn();
        }
        else if (gameGenerator.NoEnemiesNPC())
        {
            gameManager.RefreshCooldowns();
            gameGenerator.SetPlayerCanMove(true);
        }
    }

    /// <summary>
    /// Each direction number hits the two neighbour cells on either side of that direction, under
    /// the numbering in the FireHolyBeam comment. For example, 0 (North) hits NorthWest and
    /// NorthEast, and 3 (South) hits SouthEast and SouthWest. Only cells that hold a spawned enemy
    /// take a hit, and numbers outside 0–5 hit nothing.
    /// </summary>
    private void DealDamageToNPCInNeibours(int directionNumber)
    {
        if (directionNumber == 0)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }

            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }

        // Direction 1 (NorthEast) flanks: North and SouthEast.
        if (directionNumber == 1)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }

            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }

        // Direction 2 (SouthEast) flanks: NorthEast and South.
        if (directionNumber == 2)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }

            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }

        if (directionNumber == 3)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }

            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }

        // Direction 4 (SouthWest) flanks: South and NorthWest.
        if (directionNumber == 4)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }

            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }

        // Direction 5 (NorthWest) flanks: North and SouthWest.
        if (directionNumber == 5)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }

            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest)
                    .GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }
    }

    /// <summary>
    /// Throws an arrow or javelin at the target's cell and leaves the hit to the FireArrow
    /// coroutine.
    /// </summary>
    public void FireNormalArrow(GameObject targetNPC)
    {
        // The throw sound is only started when not already playing, so several throwers in one
        // turn do not keep restarting it.
        if (!gameManager.demonJavelinAudio.isPlaying)
        {
            gameManager.demonJavelinAudio.Play();
        }

        // The aim point is the target cell's world position raised 25 units on Y, and the same
        // offset is used by every ranged launcher in this class.
        Vector3 targetLocation = gameGenerator.GetGrid()[targetNPC.GetComponent<Character>().currentPositionCell]
                                    .gameObject.transform.position +
                                new Vector3(0, 25, 0);
        StartCoroutine(FireArrow(targetLocation, targetNPC));
    }

    /// <summary>
    /// Flies the arrow along a curve whose flight time scales with the hex distance. On arrival it
    /// resolves shield rules for a player target, or plain damage for any other target.
    /// </summary>
    private IEnumerator FireArrow(Vector3 targetLocation, GameObject targetNPC)
    {
        if (isPlayer)
        {
            gameGenerator.SetPlayerCanMove(false);
        }

        // The arrow is reset to the character's local origin before each shot, because the
        // previous flight left it at the old target.
        characterArrowShoot.transform.localPosition = new Vector2(0, 0);
        int distance = gameGenerator.RealDistanceFromPoints(currentPositionCell,
            targetNPC.GetComponent<Character>().currentPositionCell);

        Vector3 differenceVector = targetLocation - transform.position;
        // Facing here comes from the sign of the world X difference: 0° for a target to the right
        // or straight above or below, and 180° for one to the left.
        if (differenceVector.x >= 0)
        {
            this.transform.SetLocalRotationY(0);
        }
        else
        {
            this.transform.SetLocalRotationY(180);
        }

        characterArrowShoot.SetActive(true);
        // The curve runs from the arrow's position to the target through two control points. One
        // is raised above the target and the other above the start, each by a fifth of the
        // straight distance, which makes the arrow arc upward.
        LTBezierPath path = new LTBezierPath(new Vector3[]
        {
            characterArrowShoot.transform.position, GetFirstBezierPoint(characterArrowShoot.transform.position, targetLocation, 5), GetSecondBezierPoint(characterArrowShoot.transform.position, targetLocation, 5),
            targetLocation
        });
        // Flight time is 0.07 s per hex, so a target 4 hexes away takes 0.28 s. The coroutine
        // waits the same time, so the hit lands as the arrow arrives.
        LeanTween.move(characterArrowShoot, path.pts, 0.07f * distance).setOrientToPath2d(true);

        yield return new WaitForSeconds(0.07f * distance);

        // A player target is checked in this order. An active angel shield is removed first;
        // otherwise a plain shield may block; otherwise the target takes damage. Non-player
        // targets always take damage.
        if (targetNPC.GetComponent<Character>().isPlayer)
        {
            if (gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <= 0)
            {
                targetNPC.GetComponent<Character>().DesactivateShield();
            }
            else if (gameManager.HasShield())
            {
                // Random.Range with ints excludes the upper bound, giving 0, 1 or 2. Blocking on 0
                // or 1 gives the shield a two-in-three chance.
                int randomChance = UnityEngine.Random.Range(0, 3);
                if (randomChance == 0 || randomChance == 1)
                {
                    // The blocked message depends on the language index, and languages 1 and 2
                    // share the same text. Any other index shows no message.
                    if (gameManager.GetLanguage() == 0)
                    {
                        gameManager.SetPlayerMessage("BLOCKED");
                    }

                    if (gameManager.GetLanguage() == 1)
                    {
                        gameManager.SetPlayerMessage("BLOQUEADA");
                    }

                    if (gameManager.GetLanguage() == 2)
                    {
                        gameManager.SetPlayerMessage("BLOQUEADA");
                    }

                    gameManager.GetHitShieldProjectile().Play();
                    // The block count is saved right away under its own tag, so it carries across
                    // sessions toward the 20-block achievement.
                    gameManager.shieldBlocks++;
                    ES2.Save(gameManager.shieldBlocks, "main.txt?tag=shieldBlocks");
                    if (gameManager.shieldBlocks >= 20)
                    {
                        gameManager.gameObject.GetComponent<Achievements>()
                            .UnlockAchievement("YOUR_ACHIEVEMENT_ID_SHIELD_BLOCKS_20");
                    }

                    // With the holy shield, a block also fires a beam back at the archer. The
                    // direction is taken from the player's cell toward the attacker, within a
                    // range of 5.
                    if (gameManager.HasHolyShield())
                    {
                        int directionNumber =
                            GetDirectionOfTheMovementBetweenTwoPoinsMaxRange5(
                                targetNPC.GetComponent<Character>().currentPositionCell, currentPositionCell);
                        gameManager.HolyLightShieldAudio.Play();
                        gameGenerator.Player1.GetComponent<Character>()
                            .FireHolyBeam(directionNumber);
                    }
                }
                else
                {
                    gameManager.GetProjectileImpact().Play();
                    targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                        .Play();
                    targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 2);
                }
            }
            else
            {
                gameManager.GetProjectileImpact().Play();
                targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                    .Play();
                targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 2);
            }
        }
        else
        {
            gameManager.GetProjectileImpact().Play();
            targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                .Play();
            targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 2);
        }

        // The NPC may act again only after the arrow has landed, because this comes after the
        // flight wait.
        if (!isPlayer)
        {
            canAction = true;
        }

        // The arrow is hidden after the hit so it does not sit visible at the target.
        characterArrowShoot.SetActive(false);
    }

    /// <summary>
    /// Returns a point above vector2 (the target), raised by the start-to-target distance divided
    /// by divisionFactor. With a distance of 100 and a factor of 5, it is 20 units above.
    /// </summary>
    private Vector3 GetFirstBezierPoint(Vector3 vector1, Vector3 vector2,
        int divisionFactor) //just change divionFactor to get a other bezier point
    {
        float distance = Vector3.Distance(vector1, vector2);
        return new Vector3(vector2.x, vector2.y + (distance / divisionFactor),
            vector2.z);
    }

    /// <summary>
    /// Mirror of GetFirstBezierPoint, but the point is raised above vector1 (the start) by the same
    /// distance divided by divisionFactor.
    /// </summary>
    private Vector3 GetSecondBezierPoint(Vector3 vector1, Vector3 vector2,
        int divisionFactor) //just change divionFactor to get a other bezier point
    {
        float distance = Vector3.Distance(vector1, vector2);
        return new Vector3(vector1.x, vector1.y + (distance / divisionFactor),
            vector1.z);
    }

    /// <summary>
    /// Casts the warlock fire on the target's cell, using the same raised aim point as the other
    /// ranged attacks.
    /// </summary>
    public void FireMagicWarlock(GameObject targetNPC)
    {
        Vector3 targetLocation = gameGenerator.GetGrid()[targetNPC.GetComponent<Character>().currentPositionCell]
                                    .gameObject.transform.position +
                                new Vector3(0, 25, 0);
        StartCoroutine(FireDemonMagicOn(targetLocation, targetNPC));
    }


    /// <summary>
    /// Unlike the arrow, the spell applies its damage or removes the shield at once, before the 0.5
    /// s wait. The wait only keeps the cast effect visible and delays the NPC's next action.
    /// </summary>
    private IEnumerator FireDemonMagicOn(Vector3 targetLocation, GameObject targetNPC)
    {
        if (!gameManager.fireFromGroundAudio.isPlaying)
        {
            gameManager.fireFromGroundAudio.Play();
        }

        warlockFireEffect.SetActive(true);

        // The cast effect fades in over 0.35 s and back out over 0.35 s.
        LeanTween.alpha(warlockFireEffect, 1f, 0.35f).setLoopPingPong(1);
        // The target's grid cell is marked with the warlock attack so that the cell itself can
        // show it.
        gameGenerator.GetGrid()[targetNPC.GetComponent<Character>().currentPositionCell].gameObject
            .GetComponent<WalkableNodeCell>().SetWarlockMagicAttack();


        // The angel shield state is read from gameManager without testing whether the target is
        // the player, the same as in both boss weapons below.
        if (gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <= 0)
        {
            targetNPC.GetComponent<Character>().DesactivateShield();
        }
        else
        {
            // Smoke is only restarted when not already playing, so repeated hits do not reset a
            // running effect.
            if (!targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().isPlaying)
            {
                targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().Play();
            }

            targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
        }

        yield return new WaitForSeconds(0.5f);

        if (!isPlayer)
        {
            canAction = true;
        }

        warlockFireEffect.SetActive(false);
    }

    //direction 0 NORTH, direction 1 NorthEast, direction 2 SouthEast, direction 3 SOUTH, direction 4 SouthWest, direction 5 NorthWest
    public void FireHolyBeam(int direction)
    {
        // Fires the beam as a coroutine, so the one-second display does not block the shield-block
        // code that calls it.
        StartCoroutine(HolyBeamOfLight(direction));
    }

    /// <summary>
    /// Each case turns the ray sprite to the direction's angle, shows it, and walks five cells
    /// outward from the character. Any spawned enemy in those five cells takes a beam hit, so
    /// enemies beyond five cells are untouched.
    /// </summary>
    private IEnumerator HolyBeamOfLight(int direction)
    {
        Quaternion rotation;
        FlatHexPoint tempPoint = currentPositionCell;
        // Alpha starts at 0 so the ray fades in from invisible rather than flashing at full
        // opacity.
        shieldHolyRay.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);

        LeanTween.alpha(shieldHolyRay, 1f, 0.35f).setLoopPingPong(1);
        // Ray angles per direction are 90°, 25°, −30°, −90°, 210° and 155°. A number outside 0–5
        // shows no ray and hits nothing, but the coroutine still waits a second before hiding the
        // ray.
        switch (direction)
        {
            case 0:

                rotation =
                    Quaternion.AngleAxis(90,
                        Vector3.forward);
                shieldHolyRay.transform.rotation = rotation;
                shieldHolyRay.SetActive(true);
                tempPoint = currentPositionCell;
                // The walk checks the cell one step ahead of tempPoint before advancing it. From
                // the character's cell, that covers the 1st through 5th cells along the line.
                for (int i = 0; i < 5; i++)
                {
                    if (gameGenerator.HasEnemyInPointAndSpawned(tempPoint + FlatHexPoint.North))
                    {
                        gameGenerator.ReturnEnemyNPCinPoint(tempPoint + FlatHexPoint.North).GetComponent<Character>()
                            .GetHitFrom(gameObject, 1, 6);
                    }

                    tempPoint = tempPoint + FlatHexPoint.North;
                }

                break;
            case 1:
                rotation =
                    Quaternion.AngleAxis(25,
                        Vector3.forward);
                shieldHolyRay.transform.rotation = rotation;
                shieldHolyRay.SetActive(true);
                tempPoint = currentPositionCell;
                for (int i = 0; i < 5; i++)
                {
                    if (gameGenerator.HasEnemyInPointAndSpawned(tempPoint + FlatHexPoint.NorthEast))
                    {
                        gameGenerator.ReturnEnemyNPCinPoint(tempPoint + FlatHexPoint.NorthEast).GetComponent<Character>()
                            .GetHitFrom(gameObject, 1, 6);
                    }

                    tempPoint = tempPoint + FlatHexPoint.NorthEast;
                }

                break;
            case 2:
                rotation =
                    Quaternion.AngleAxis(-30,
                        Vector3.forward);
                shieldHolyRay.transform.rotation = rotation;
                shieldHolyRay.SetActive(true);
                tempPoint = currentPositionCell;
                for (int i = 0; i < 5; i++)
                {
                    if (gameGenerator.HasEnemyInPointAndSpawned(tempPoint + FlatHexPoint.SouthEast))
                    {
                        gameGenerator.ReturnEnemyNPCinPoint(tempPoint + FlatHexPoint.SouthEast).GetComponent<Character>()
                            .GetHitFrom(gameObject, 1, 6);
                    }

                    tempPoint = tempPoint + FlatHexPoint.SouthEast;
                }

                break;
            case 3:
                rotation =
                    Quaternion.AngleAxis(-90,
                        Vector3.forward);
                shieldHolyRay.transform.rotation = rotation;
                shieldHolyRay.SetActive(true);
                tempPoint = currentPositionCell;
                for (int i = 0; i < 5; i++)
                {
                    if (gameGenerator.HasEnemyInPointAndSpawned(tempPoint + FlatHexPoint.South))
                    {
                        gameGenerator.ReturnEnemyNPCinPoint(tempPoint + FlatHexPoint.South).GetComponent<Character>()
                            .GetHitFrom(gameObject, 1, 6);
                    }

                    tempPoint = tempPoint + FlatHexPoint.South;
                }

                break;
            case 4:
                rotation =
                    Quaternion.AngleAxis(210,
                        Vector3.forward);
                shieldHolyRay.transform.rotation = rotation;
                shieldHolyRay.SetActive(true);
                tempPoint = currentPositionCell;
                for (int i = 0; i < 5; i++)
                {
                    if (gameGenerator.HasEnemyInPointAndSpawned(tempPoint + FlatHexPoint.SouthWest))
                    {
                        gameGenerator.ReturnEnemyNPCinPoint(tempPoint + FlatHexPoint.SouthWest).GetComponent<Character>()
                            .GetHitFrom(gameObject, 1, 6);
                    }

                    tempPoint = tempPoint + FlatHexPoint.SouthWest;
                }

                break;
            case 5:
                rotation =
                    Quaternion.AngleAxis(155,
                        Vector3.forward);
                shieldHolyRay.transform.rotation = rotation;
                shieldHolyRay.SetActive(true);
                tempPoint = currentPositionCell;
                for (int i = 0; i < 5; i++)
                {
                    if (gameGenerator.HasEnemyInPointAndSpawned(tempPoint + FlatHexPoint.NorthWest))
                    {
                        gameGenerator.ReturnEnemyNPCinPoint(tempPoint + FlatHexPoint.NorthWest).GetComponent<Character>()
                            .GetHitFrom(gameObject, 1, 6);
                    }

                    tempPoint = tempPoint + FlatHexPoint.NorthWest;
                }

                break;
        }

        // The ray stays active for one second, longer than its 0.7 s fade in and out.
        yield return new WaitForSeconds(1);
        
        shieldHolyRay.SetActive(false);
    }

    /// <summary>
    /// Fires the first boss's projectile at the target's raised cell position. Timing and damage
    /// are handled in FireDemonBoss1Weapon.
    /// </summary>
    public void FireBossWeapon1(GameObject targetNPC)
    {
        Vector3 targetLocation = gameGenerator.GetGrid()[targetNPC.GetComponent<Character>().currentPositionCell]
                                    .gameObject.transform.position +
                                new Vector3(0, 25, 0);
        StartCoroutine(FireDemonBoss1Weapon(targetLocation, targetNPC));
    }


    /// <summary>
    /// Sequence: a 0.5 s charge effect, then a projectile thrown from the charge effect's spot,
    /// flying 0.1 s per hex. Once the tween ends, the explosion is placed where the projectile
    /// stopped, and only then is damage or shield loss applied.
    /// </summary>
    private IEnumerator FireDemonBoss1Weapon(Vector3 targetLocation, GameObject targetNPC)
    {
        boss1WeaponEffect.SetActive(true);
        LeanTween.alpha(boss1WeaponEffect, 1f, 0.35f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.5f);
        gameManager.fireballThrowAudio.Play();
        // The projectile starts at the charge effect's local position, so both must share a parent
        // for the copy to line up.
        boss1WeaponProjectile.transform.localPosition = boss1WeaponEffect.transform.localPosition;
        int distance = gameGenerator.RealDistanceFromPoints(currentPositionCell,
            targetNPC.GetComponent<Character>().currentPositionCell);

        Vector3 differenceVector = targetLocation - transform.position;
        
        if (differenceVector.x >= 0)
        {
            this.transform.SetLocalRotationY(0);
        }
        else
        {
            this.transform.SetLocalRotationY(180);
        }
        
        // The projectile is turned to point along the throw. A difference of (10, 10) gives atan2
        // of 45°.
        var angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        boss1WeaponProjectile.transform.rotation = rotation;
        boss1WeaponProjectile.SetActive(true);


        LeanTween.move(boss1WeaponProjectile, targetLocation, 0.1f * distance);

        // Instead of a fixed delay, the coroutine waits until LeanTween reports the projectile is
        // no longer tweening, so impact follows the real end of the flight.
        yield return new WaitUntil(() => !LeanTween.isTweening(boss1WeaponProjectile));
        boss1WeaponExplosion.transform.localPosition = boss1WeaponProjectile.transform.localPosition;
        boss1WeaponExplosion.SetActive(true);
        // Random.Range(0, 2) returns 0 or 1, so each explosion sound has an even chance.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            gameManager.fireballExplode1Audio.Play();
        }
        else
        {
            gameManager.fireballExplode2Audio.Play();
        }

        boss1WeaponProjectile.SetActive(false);


        if (gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <= 0)
        {
            targetNPC.GetComponent<Character>().DesactivateShield();
        }
        else
        {
            if (!targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().isPlaying)
            {
                targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().Play();
            }

            targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
        }

        if (!isPlayer)
        {
            canAction = true;
        }
    }
    
    /// <summary>
    /// Resets the spawn timer, marks the chosen cell with a spawn pentagram, and plays the cast
    /// animation.
    /// </summary>
    public void SendDemonRiserPower(FlatHexPoint thisPoint)
    {
        spawnDemonTimer = 0;
        gameGenerator.GetGrid()[thisPoint].gameObject.GetComponent<WalkableNodeCell>().SetPentagramOfSpawn();
        // Started by name, so it can also be stopped by that same string.
        StartCoroutine("DemonRaiserWeaponSpawn");
    }

    /// <summary>
    /// Shows the warlock fire effect for 0.5 s, then frees the NPC to act and hides the effect. The
    /// pentagram itself was placed before this began.
    /// </summary>
    private IEnumerator DemonRaiserWeaponSpawn()
    {
        warlockFireEffect.SetActive(true);

        LeanTween.alpha(warlockFireEffect, 1f, 0.35f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.5f);

        if (!isPlayer)
        {
            canAction = true;
        }

        warlockFireEffect.SetActive(false);
    }
    
    /// <summary>
    /// Same pattern as SendDemonRiserPower, but it marks the cell with an explosive pentagram and
    /// plays the demon master effect.
    /// </summary>
    public void ThrowDemonMasterSpell(FlatHexPoint thisPoint)
    {
        spawnDemonTimer = 0;
        gameGenerator.GetGrid()[thisPoint].gameObject.GetComponent<WalkableNodeCell>().SetExplosivePentagram();
        StartCoroutine("DemonMasterSpellCast");
    }

    /// <summary>
    /// The effect fades in and out with the 0.35 s ping-pong, and after 0.5 s the NPC may act
    /// again.
    /// </summary>
    private IEnumerator DemonMasterSpellCast()
    {
        demonMasterEffect.SetActive(true);

        LeanTween.alpha(demonMasterEffect, 1f, 0.35f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.5f);

        if (!isPlayer)
        {
            canAction = true;
        }

        demonMasterEffect.SetActive(false);
    }
    
    
    /// <summary>
    /// Fires the witch boss projectile at the target's raised cell position.
    /// </summary>
    public void FireBossWitchWeapon(GameObject targetNPC)
    {
        Vector3 targetLocation = gameGenerator.GetGrid()[targetNPC.GetComponent<Character>().currentPositionCell]
                                    .gameObject.transform.position +
                                new Vector3(0, 25, 0);
        StartCoroutine(FireWitchBossWeapon(targetLocation, targetNPC));
    }


    /// <summary>
    /// Follows the same charge, flight, explosion and damage order as FireDemonBoss1Weapon, using
    /// the witch's own effect, projectile and explosion objects.
    /// </summary>
    private IEnumerator FireWitchBossWeapon(Vector3 targetLocation, GameObject targetNPC)
    {
        boss4WitchWeaponEffect.SetActive(true);
        LeanTween.alpha(boss4WitchWeaponEffect, 1f, 0.35f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.5f);
        gameManager.fireballThrowAudio.Play();
        boss4WitchWeaponProjectile.transform.localPosition = boss4WitchWeaponEffect.transform.localPosition;
        int distance = gameGenerator.RealDistanceFromPoints(currentPositionCell,
            targetNPC.GetComponent<Character>().currentPositionCell);

        Vector3 differenceVector = targetLocation - transform.position;
        
        if (differenceVector.x >= 0)
        {
            this.transform.SetLocalRotationY(0);
        }
        else
        {
            this.transform.SetLocalRotationY(180);
        }
        
        var angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        boss4WitchWeaponProjectile.transform.rotation = rotation;
        boss4WitchWeaponProjectile.SetActive(true);


        LeanTween.move(boss4WitchWeaponProjectile, targetLocation, 0.1f * distance);

        yield return new WaitUntil(() => !LeanTween.isTweening(boss4WitchWeaponProjectile));
        boss4WitchWeaponExplosion.transform.localPosition = boss4WitchWeaponProjectile.transform.localPosition;
        boss4WitchWeaponExplosion.SetActive(true);
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            gameManager.fireballExplode1Audio.Play();
        }
        else
        {
            gameManager.fireballExplode2Audio.Play();
        }

        boss4WitchWeaponProjectile.SetActive(false);


        if (gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <= 0)
        {
            targetNPC.GetComponent<Character>().DesactivateShield();
        }
        else
        {
            if (!targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().isPlaying)
            {
                targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().Play();
            }

            targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
        }

        if (!isPlayer)
        {
            canAction = true;
        }
    }

    /// <summary>
    /// Plays the throw sound, then aims at the given cell rather than a character, raised by the
    /// same 25 units.
    /// </summary>
    public void SendHE(FlatHexPoint thisPoint)
    {
        gameManager.grenadeThrow.Play();
        Vector3 targetLocation = gameGenerator.GetGrid()[thisPoint]
                                    .gameObject.transform.position +
                                new Vector3(0, 25, 0);
        StartCoroutine(ThrowHEat(targetLocation, thisPoint));
    }
}
