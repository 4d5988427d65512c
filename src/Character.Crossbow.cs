/*
 * Fires a crossbow bolt from a character at an enemy on a flat hex grid, as one coroutine that
 * spends a move, animates the bolt with LeanTween and applies damage through GetHitFrom. There are
 * two paths. With the unstoppable bolt, the bolt flies straight for up to five cells along one of
 * six hex directions and hits every spawned enemy on those cells in turn. Otherwise it arcs along
 * a Bezier curve to the chosen enemy and hits only that one, with extra tutorial bookkeeping when
 * the target is a training dummy. Both paths share the bolt object, its sprites and the
 * gameGenerator and gameManager state, and both end by handing the turn to the NPCs or, once no
 * enemies are left, re-enabling the player.
 */
using System.Collections;
using System.Collections.Generic;
using Gamelogic;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;

public partial class Character : MonoBehaviour
{

    /// <summary>
    /// Coroutine, so it has to be started with StartCoroutine; its waits pace the bolt's flight
    /// against the damage it deals. thisPoint must hold an enemy NPC, because that NPC's Character
    /// component is read at the start with no null check. targetLocation is the world position
    /// aimed at: it sets the facing and the bolt angle, and on the arcing path it is also the end
    /// point. One move is always spent, whether or not anything is hit.
    /// </summary>
    IEnumerator SetCrossbow(Vector3 targetLocation, FlatHexPoint thisPoint)
    {

        // The move is spent before any animation or hit test runs, so the count drops even if the
        // coroutine is stopped part way through the shot.
        currentNumberOfMovesScore--;
        // Player input is locked for the whole shot. Within this method it is unlocked again only
        // in the branches where no enemies remain, after the final 0.3 s pause.
        if (this.isPlayer == true)
        {
            gameGenerator.SetPlayerCanMove(false);
        }
        // Puts the bolt back at its local origin, so a shot never starts from wherever the
        // previous tween left it. The Bezier path below reads the bolt's world position after this
        // reset.
        characterCrossbowBolt.transform.localPosition = new Vector2(0, 0);
        // Hex distance in cells between this character and the target enemy. Only the arcing path
        // uses it, to scale flight time at 0.07 s per cell. It is computed before the branch, so
        // both paths depend on an enemy being at thisPoint.
        int distance = gameGenerator.RealDistanceFromPoints(currentPositionCell, gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().currentPositionCell);
        // The aim vector decides the facing here and, on the unstoppable path, the bolt's angle.
        var lookPos = targetLocation - transform.position;
        // Facing is set by yaw alone. A horizontal difference of 0 or more keeps rotation 0, so a
        // target straight above or below counts as facing right; a negative difference turns the
        // character 180 degrees around Y.
        if (lookPos.x >= 0)
        {
            // Facing right (or straight up or down): no flip.
            transform.SetLocalRotationY(0);
        }
        else
        {
            // Facing left: a 180 degree turn around Y mirrors the sprite.
            transform.SetLocalRotationY(180);
        }

        // Unstoppable bolt: instead of stopping at the chosen enemy, it travels along a straight
        // hex line and damages every spawned enemy on up to five cells.
        if (gameManager.HasUnstoppableBolt()== true)
        {
            // Angle of the aim vector in degrees, counterclockwise from +X. A target straight up
            // gives Atan2(1, 0) = 90, so the bolt is turned 90 degrees about Z. The angle comes
            // from the original targetLocation, before targetLocation is replaced by the end cell
            // below.
            var angle = Mathf.Atan2(lookPos.y, lookPos.x) * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            // Sprite index 1 is used for the unstoppable bolt; the arcing path uses index 0.
            characterCrossbowBolt.GetComponent<SpriteRenderer>().sprite = boltSprites[1];

            // World rotation is set once here and left alone during the straight flight, since
            // this tween does not orient to a path.
            characterCrossbowBolt.transform.rotation = rotation;
            // The bolt is shown only after its sprite and rotation are set, so it never appears
            // with the previous shot's look.
            characterCrossbowBolt.SetActive(true);
            // Direction index from the shooter's cell toward the target's cell. The switches below
            // read it clockwise as 0 North, 1 NorthEast, 2 SouthEast, 3 South, 4 SouthWest, 5
            // NorthWest. Any other value matches no case: the bolt then flies to the original
            // target and no enemy is hit.
            int directionOfTheShoot = (GetDirectionOfTheMovementBetweenTwoPoinsMaxRange5(currentPositionCell, gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().currentPositionCell));
  
            // Replaces targetLocation with the farthest cell along the direction, up to five
            // steps, stopping before the first step that leaves the grid. Example: if steps 1 to 3
            // are on the grid but step 4 is not, the bolt ends over step 3. If even step 1 is off
            // the grid, targetLocation keeps the clicked position.
            switch (directionOfTheShoot)
            {
                // North: each nested test adds one more North step and only goes deeper if that
                // cell exists.
                case 0:
                    // Step 1 off the grid leaves targetLocation unchanged for this direction.
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.North))
                    {
                        // Step 2 is tested only after step 1 exists, so the chosen cell is always
                        // reachable without leaving the grid.
                        if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North))
                        {
                            // Step 3 tested the same way.
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North))
                            {
                                // Step 4 tested the same way.
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North))
                                {
                                    // Step 5 is the limit; no cell past five steps is ever
                                    // considered.
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North))
                                    {

                                        // The end point sits 25 units above the cell's transform
                                        // position, the same lift used for every end cell in every
                                        // direction.
                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North].transform.position + new Vector3(0, 25, 0);
                                    }
                                    else
                                    {
                                        // Step 5 is off the grid, so the flight ends over step 4.
                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North].transform.position + new Vector3(0, 25, 0);
                                    }
                                }
                                else
                                {
                                    // Step 4 is off the grid, so the flight ends over step 3.
                                    targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                // Step 3 is off the grid, so the flight ends over step 2.
                                targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.North + FlatHexPoint.North].transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            // Step 2 is off the grid, so the flight ends over the adjacent cell.
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.North].transform.position + new Vector3(0, 25, 0);
                        }
                    }
                    // If step 1 was off the grid, the case ends without touching targetLocation.
                    break;
                // NorthEast: the same nested walk as North, one step at a time up to five.
                case 1:
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthEast))
                    {
                        if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast))
                                {
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast))
                                    {

                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast].transform.position + new Vector3(0, 25, 0);
                                    }
                                    else
                                    {
                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast].transform.position + new Vector3(0, 25, 0);
                                    }
                                }
                                else
                                {
                                    targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast].transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthEast].transform.position + new Vector3(0, 25, 0);
                        }
                    }
                    break;
                // SouthEast: the same nested walk, ending over the last on-grid cell within five
                // steps.
                case 2:
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthEast))
                    {
                        if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast))
                                {
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast))
                                    {

                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast].transform.position + new Vector3(0, 25, 0);
                                    }
                                    else
                                    {
                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast].transform.position + new Vector3(0, 25, 0);
                                    }
                                }
                                else
                                {
                                    targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast].transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthEast].transform.position + new Vector3(0, 25, 0);
                        }
                    }
                    break;
                // South: the same nested walk as North, in the opposite direction.
                case 3:
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.South))
                    {
                        if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South))
                                {
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South))
                                    {

                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South].transform.position + new Vector3(0, 25, 0);
                                    }
                                    else
                                    {
                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South].transform.position + new Vector3(0, 25, 0);
                                    }
                                }
                                else
                                {
                                    targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.South + FlatHexPoint.South].transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.South].transform.position + new Vector3(0, 25, 0);
                        }
                    }
                    break;
                // SouthWest: the same nested walk as NorthEast, in the opposite direction.
                case 4:
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthWest))
                    {
                        if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest))
                                {
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest))
                                    {

                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest].transform.position + new Vector3(0, 25, 0);
                                    }
                                    else
                                    {
                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest].transform.position + new Vector3(0, 25, 0);
                                    }
                                }
                                else
                                {
                                    targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest].transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthWest].transform.position + new Vector3(0, 25, 0);
                        }
                    }
                    break;
                // NorthWest: the same nested walk as SouthEast, in the opposite direction.
                case 5:
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthWest))
                    {
                        if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest))
                                {
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest))
                                    {

                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest].transform.position + new Vector3(0, 25, 0);
                                    }
                                    else
                                    {
                                        targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest].transform.position + new Vector3(0, 25, 0);
                                    }
                                }
                                else
                                {
                                    targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest].transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthWest].transform.position + new Vector3(0, 25, 0);
                        }
                    }
                    break;
            }
            // The flight always takes 0.35 s, however far the end cell is, and the hit checks
            // below are timed to match it. The first check comes after 0.07 s and four more follow
            // 0.07 s apart, so the fifth cell is checked at 0.07 × 5 = 0.35 s, as the bolt
            // arrives.
            LeanTween.move(characterCrossbowBolt, targetLocation, 0.35f);
            // First delay, so the nearest cell is hit roughly as the bolt reaches it rather than
            // at launch.
            yield return new WaitForSeconds(0.07f);
            // Damage pass over all five cells along the direction, nearest first, whatever cell
            // the flight ended on. The cells are not tested against the grid here; whether an
            // off-grid cell counts as holding an enemy depends entirely on
            // HasEnemyInPointAndSpawned.
            switch (directionOfTheShoot)
            {
                // North: checks steps 1 to 5 in order.
                case 0:
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North) == true)
                    {


                        // Each hit plays the shared impact sound, then the victim's blood
                        // particles, then calls GetHitFrom with this character as the source and
                        // arguments 1 and 5. The arcing path passes 1 and 2 instead.
                        gameManager.GetProjectileImpact().Play();
                        GameObject enemyNPCToBeHit1 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North);
                        enemyNPCToBeHit1.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit1.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    // Pause between cells so the hits land one after another as the bolt passes,
                    // not all in the same frame.
                    yield return new WaitForSeconds(0.07f);
                    // Step 2 is checked after the pause, so an enemy that left or despawned during
                    // the wait is judged by its state at that moment.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit2 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North);
                        enemyNPCToBeHit2.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit2.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    // Step 3, same pattern.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit3 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North);
                        enemyNPCToBeHit3.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit3.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    // Step 4, same pattern.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit4 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North);
                        enemyNPCToBeHit4.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit4.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    // Step 5, the last cell the pierce can reach.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit5 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North);
                        enemyNPCToBeHit5.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit5.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    // There is no wait after the fifth check; the 0.35 s flight is already over.
                    break;
                // NorthEast: the same five timed checks along NorthEast.
                case 1:
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit1 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast);
                        enemyNPCToBeHit1.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit1.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit2 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast);
                        enemyNPCToBeHit2.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit2.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit3 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast);
                        enemyNPCToBeHit3.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit3.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit4 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast);
                        enemyNPCToBeHit4.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit4.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit5 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast);
                        enemyNPCToBeHit5.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit5.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    break;
                // SouthEast: the same five timed checks along SouthEast.
                case 2:
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit1 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast);
                        enemyNPCToBeHit1.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit1.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit2 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast);
                        enemyNPCToBeHit2.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit2.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit3 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast);
                        enemyNPCToBeHit3.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit3.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit4 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast);
                        enemyNPCToBeHit4.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit4.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit5 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast);
                        enemyNPCToBeHit5.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit5.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    break;
                // South: the same five timed checks along South.
                case 3:
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit1 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South);
                        enemyNPCToBeHit1.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit1.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit2 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South);
                        enemyNPCToBeHit2.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit2.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit3 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South);
                        enemyNPCToBeHit3.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit3.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit4 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South);
                        enemyNPCToBeHit4.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit4.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit5 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South);
                        enemyNPCToBeHit5.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit5.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    break;
                // SouthWest: the same five timed checks along SouthWest.
                case 4:
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit1 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest);
                        enemyNPCToBeHit1.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit1.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit2 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest);
                        enemyNPCToBeHit2.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit2.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit3 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest);
                        enemyNPCToBeHit3.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit3.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit4 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest);
                        enemyNPCToBeHit4.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit4.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit5 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest);
                        enemyNPCToBeHit5.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit5.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    break;
                // NorthWest: the same five timed checks along NorthWest.
                case 5:
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit1 = gameGenerator.ReturnEnemyNPCinPoint((currentPositionCell + FlatHexPoint.NorthWest));
                        enemyNPCToBeHit1.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit1.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit2 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest);
                        enemyNPCToBeHit2.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit2.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit3 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest);
                        enemyNPCToBeHit3.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit3.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();

                        GameObject enemyNPCToBeHit4 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest);
                        enemyNPCToBeHit4.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit4.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest) == true)
                    {

                        gameManager.GetProjectileImpact().Play();
                        GameObject enemyNPCToBeHit5 = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest);
                        enemyNPCToBeHit5.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                        enemyNPCToBeHit5.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }
                    break;

            }
            // The bolt is hidden only once all five cells are processed.
            characterCrossbowBolt.SetActive(false);
            // A 0.3 s pause lets the last hit effects play before the turn moves on.
            yield return new WaitForSeconds(0.3f);
            // A player shot with enemies left hands control to the NPCs. If no enemies remain, the
            // player is unlocked and cooldowns are refreshed. When an NPC fires and enemies
            // remain, neither branch runs, so this method changes no turn state.
            if (gameGenerator.NoEnemiesNPC() == false && isPlayer == true)
            {
                // DoNPCTurn takes over here, and in this case the player stays locked as far as
                // this method is concerned.
                DoNPCTurn();
            }
            else if (gameGenerator.NoEnemiesNPC() == true)
            {
                // With the last enemy gone, input is restored and cooldowns are refreshed in the
                // same step.
                gameGenerator.SetPlayerCanMove(true);
                gameManager.RefreshCooldowns();
            }
            

        }
        else
        {
            // Arcing bolt: shown first so it is visible from the first frame of the tween.
            characterCrossbowBolt.SetActive(true);
            // Index 0 is the normal bolt sprite. It is set on every normal shot, because the
            // unstoppable path may have left sprite 1 in place.
            characterCrossbowBolt.GetComponent<SpriteRenderer>().sprite = boltSprites[0];
            // Cubic Bezier with four points: the bolt's current world position, two control points
            // from GetFirstBezierPoint and GetSecondBezierPoint (given the start, the target and
            // 5), and targetLocation as the end. The end is the clicked position, not a recomputed
            // cell.
            LTBezierPath path = new LTBezierPath(new Vector3[] {characterCrossbowBolt.transform.position, GetFirstBezierPoint(characterCrossbowBolt.transform.position, targetLocation, 5), GetSecondBezierPoint(characterCrossbowBolt.transform.position, targetLocation, 5), targetLocation} );
            // Flight time grows with hex distance at 0.07 s per cell, so an enemy 3 cells away
            // takes 0.21 s. setOrientToPath2d keeps the sprite pointed along the curve, which is
            // why no rotation is set on this path.
            LeanTween.move(characterCrossbowBolt, path.pts, 0.07f * distance).setOrientToPath2d(true);
            // Waits exactly the flight time, so the hit effects begin as the bolt reaches the
            // target.
            yield return new WaitForSeconds(0.07f * distance);

            // typeOfCharacter 9 gets the dummy particles and the dummy sound instead of the impact
            // sound and blood. The target is looked up again after the flight, so it must still be
            // at thisPoint.
            if (gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter == 9)
            {
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().dummyHitEffect.GetComponent<ParticleSystem>().Play();
                gameManager.dummyHitAudio.Play();
                // Tutorial hits count only in the training dungeon and only while below 3; once
                // the counter reaches 3, later dummy hits leave it alone.
                if (gameManager.tutcrossbowHits < 3 && gameManager.IsTrainingDungeon() == true)
                {
                    // Counts this dummy hit toward the crossbow tutorial goal.
                    gameManager.tutcrossbowHits++;
                    // The third counted hit marks the crossbow tutorial step as done.
                    if (gameManager.tutcrossbowHits >= 3)
                    {
                        // Switches the first child Image of the crossbow tutorial object to
                        // checkmark sprite 1.
                        gameManager.Tutorial2Crossbow.transform.GetChild(0).GetComponent<Image>().sprite = gameManager.CheckMarkSprites[1];
                        // Tutorial complete when crossbow and knives hits are 3 or more, holy and
                        // stun grenade uses are 2 or more, and there has been at least one jump.
                        // Only in that case are all five counters reset to 0 together.
                        if (gameManager.tutcrossbowHits >= 3 && gameManager.tutknivesHits >= 3 && gameManager.tutholyGrenadesUse >= 2 && gameManager.tutstunGrenadesUse >= 2 && gameManager.tutjump >= 1)
                        {
                            gameManager.tutcrossbowHits = 0;
                            gameManager.tutknivesHits = 0;
                            gameManager.tutholyGrenadesUse = 0;
                            gameManager.tutstunGrenadesUse = 0;
                            gameManager.tutjump = 0;
                            // After the counters are cleared, SetEntrancePoint is called on the
                            // generator.
                            gameGenerator.SetEntrancePoint();
                        }
                    }
                }
            }
            else
            {
                // Any other target gets the shared impact sound and its own blood particles.
                gameManager.GetProjectileImpact().Play();
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
            }
            // Damage applies to dummies and enemies alike, using arguments 1 and 2, after the
            // effects have started.
            gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().GetHitFrom(gameObject, 1, 2);
            // Hidden right after the single hit; the flight has ended by this point.
            characterCrossbowBolt.SetActive(false);
            // The same 0.3 s pause as the unstoppable path before the turn moves on.
            yield return new WaitForSeconds(0.3f);
            // The same hand-off as the unstoppable path: the NPC turn follows a player shot while
            // enemies remain, and the player is unlocked once none are left.
            if (gameGenerator.NoEnemiesNPC() == false && isPlayer == true)
            {

                // Hands the turn to the NPCs after a player shot.
                DoNPCTurn();
            }
            else if (gameGenerator.NoEnemiesNPC() == true)
            {
                // No enemies remain: input is restored and cooldowns are refreshed.
                gameGenerator.SetPlayerCanMove(true);
                gameManager.RefreshCooldowns();
            }

        }
    }
}
