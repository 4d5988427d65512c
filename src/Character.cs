/*
 * Applies incoming damage to one character, ends its life and stages the death visuals for the
 * player and for every enemy kind. GetHitFrom is the entry point. It lowers health and reports
 * player and boss health to the GameManager. On a lethal hit it hands off to DeathPlayerFadeOut
 * for the player, or to SetEnemyDeath and then CountKill for an enemy. SetEnemyDeath picks a death
 * routine from typeOfCharacter and the damage type; each routine hides the main sprite and
 * animates reused body-part objects with LeanTween. Every path uses the two managers found in
 * Awake, so Awake must run before any hit lands.
 */
using UnityEngine;

public partial class Character : MonoBehaviour
{
    // kind and state
    public bool isPlayer;
    /// <summary>
    /// Kind codes as this file reads them: 1 warrior, 2 archer, 3 witch, 4 witch riser, 5 demon
    /// master, 6 to 8 and 10 bosses, 9 training dummy, 11 possessed man. Any other value matches no
    /// case in SetEnemyDeath and gets only its shared cleanup.
    /// </summary>
    public int typeOfCharacter;
    /// <summary>
    /// Can go below zero on an overkill hit: 2 health taking 5 damage leaves -3. Every check here
    /// uses &lt;= 0, so that still counts as dead.
    /// </summary>
    public int healthPoints;
    public int maxHealthPoints;
    /// <summary>
    /// Cleared by SetEnemyDeath once the enemy dies; nothing in this file sets it back to true.
    /// </summary>
    public bool hasSpawn;
    public bool canAction = true;
    public bool isStunned;
    public int stunTimer;
    public int spawnDemonTimer;
    /// <summary>
    /// Key into the grid from gameGenerator.GetGrid(). SetEnemyDeath uses it to free the dead
    /// enemy's cell and compares it with the player's cell first.
    /// </summary>
    public Gamelogic.Grids.FlatHexPoint currentPositionCell;
    /// <summary>
    /// Counts the current turn's kills when this character is the player. CountKill raises it on
    /// the killer's instance, not on the dying enemy's.
    /// </summary>
    private int demonSlayerCounter;

    // managers, found in Awake
    private GameManager gameManager;
    /// <summary>
    /// Both references are looked up once in Awake and then used by every hit, death and kill path
    /// below.
    /// </summary>
    private GameGenerator gameGenerator;

    // sprites
    public GameObject characterMainSprite;
    public GameObject characterShadowSprite;
    public GameObject characterShieldSprite;
    public GameObject characterWeaponSprite;
    public GameObject characterMagicShieldSprite;
    public GameObject characterWingLeft;
    public GameObject characterWingRight;
    public Sprite[] characterSprites;
    public Sprite[] heroSprites;
    public Sprite[] shieldSprites;
    public Sprite[] swordSprites;
    public Sprite[] boltSprites;

    // body parts and deaths
    public GameObject heroBodyPart1;
    public GameObject heroBodyPart2;
    public GameObject heroBodyPart3;
    public GameObject heroBodyPart4;
    public GameObject demonBodyPart1;
    public GameObject demonBodyPart2;
    public GameObject demonBodyPart3;
    public GameObject demonBodyPart4;
    public GameObject demonBodyPart5;
    public GameObject demonBodyPart6;
    public GameObject demonBodyPart7;
    public GameObject demonBodyPart8;
    /// <summary>
    /// One still body, shared by the warrior's and the possessed man's arrow and knife deaths.
    /// </summary>
    public GameObject demonWarriorArrowKniveBody;
    public Sprite[] heroDeathSprites;
    /// <summary>
    /// Read in blocks of eight, one block per demon kind: kind k from 1 to 5 starts at 8*(k-1). The
    /// two-piece deaths of kinds 2 to 5 read offsets 0 to 3 and the bursts read offsets 4 to 7. For
    /// example the witch (3) uses 16 to 19 when split and 20 to 23 when burst.
    /// </summary>
    public Sprite[] demonsMeleeDeathSprites;
    /// <summary>
    /// Indices 0 to 3 hold the melee halves, 4 the knife body, 5 the arrow body and 6 to 9 the fire
    /// pieces, so the array needs at least ten entries.
    /// </summary>
    public Sprite[] possessedMenDeathSprites;
    public Sprite[] warriorDemonArrowKniveSprites;

    // weapons and effects
    public GameObject characterArrowShoot;
    public GameObject characterCrossbowBolt;
    public GameObject characterKniveThrow;
    public GameObject characterGrenadeHE;
    public GameObject characterGrenadeHE_Effect;
    public GameObject characterGrenadeStun;
    public GameObject characterGrenadeStun_Effect;
    public GameObject characterBloodEffect;
    public GameObject characterSmokeEffect;
    public GameObject characterStunEffect;
    public GameObject stunByJumpEffect;
    public GameObject smashingLandingEffect;
    public GameObject dummyHitEffect;
    public GameObject shieldHolyRay;
    public GameObject warlockFireEffect;
    public GameObject demonMasterEffect;
    public GameObject boss1WeaponEffect;
    public GameObject boss1WeaponProjectile;
    public GameObject boss1WeaponExplosion;
    public GameObject boss4WitchWeaponEffect;
    public GameObject boss4WitchWeaponProjectile;
    public GameObject boss4WitchWeaponExplosion;

    /// <summary>
    /// The objects tagged GameController and generator must already be in the scene when this
    /// character wakes. If FindGameObjectWithTag finds none it returns null, and the GetComponent
    /// call on it throws.
    /// </summary>
    void Awake()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        gameGenerator = GameObject.FindGameObjectWithTag("generator").GetComponent<GameGenerator>();
    }

    /// <summary>
    /// Returns the public field as it stands; nothing in this file changes spawnDemonTimer.
    /// </summary>
    public int GetSpawnDemonTimer()
    {
        return spawnDemonTimer;
    }

    /// <summary>
    /// Zeroing makes the next kill count as the turn's first again, and only that first kill
    /// restores health in CountKill.
    /// </summary>
    void ResetDemonSlayerCounter()
    {
        demonSlayerCounter = 0;
    }

    /// <summary>
    /// Every sprite of the character, its gear and its death parts, takes the sorting order of the
    /// cell it stands on, so it draws in the same layer order as that cell.
    /// </summary>
    public void SetSortingLayer(int sortingOrder)
    {
        // Twenty objects: the live sprites plus every body part the death routines use, so a death
        // shown later is already in the cell's order. Each entry must be assigned and carry a
        // SpriteRenderer, otherwise the call in the loop throws.
        GameObject[] sprites = { characterMainSprite, characterShadowSprite, characterShieldSprite, characterWeaponSprite,
            characterMagicShieldSprite, characterWingLeft, characterWingRight, heroBodyPart1, heroBodyPart2, heroBodyPart3,
            heroBodyPart4, demonBodyPart1, demonBodyPart2, demonBodyPart3, demonBodyPart4, demonBodyPart5, demonBodyPart6,
            demonBodyPart7, demonBodyPart8, demonWarriorArrowKniveBody };

        foreach (GameObject sprite in sprites)
        {
            // A cell with sortingOrder 7 gives all twenty renderers order 7. GetComponent also
            // works on inactive objects, so hidden body parts are set too.
            sprite.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        }
    }

    /// <summary>
    /// The one place damage lands. typeOfDamage is 1 melee, 2 arrow, 3 knife, 4 holy grenade blast,
    /// 5 bolt, fire and magic, 6 holy light. Shield blocks are settled by the callers before this.
    /// A character already at 0 health takes no more hits, so it dies only once.
    /// </summary>
    public void GetHitFrom(GameObject attacker, int damage, int typeOfDamage)
    {
        // This also blocks hits that arrive while a death is playing. SetEnemyDeath, CountKill and
        // the lose panel therefore cannot start twice for one death.
        if (healthPoints <= 0)
        {
            return;
        }

        healthPoints -= damage;

        if (isPlayer)
        {
            // Each hit costs 10 of the hit score, which starts at 100 for every floor.
            currentBeingHitScore -= 10;
            // Cleared on any player hit, including one that does not kill.
            gameManager.hasNotTakeDamage = false;
            // Runs before the death check, so the GameManager is told the new value on the killing
            // hit too.
            gameManager.UpdatePlayerHealth();

            // Input is not handed back here: the NPC turn lets only a living player move again.
            if (healthPoints <= 0)
            {
                // DeathPlayerFadeOut fades gear and music at once, and the two coroutines then run
                // over the following frames. A knife, blast or holy light kill (3, 4, 6) gets no
                // body death in DeathPlayerFadeOut, only the gear fade and hidden wings.
                DeathPlayerFadeOut(typeOfDamage);
                StartCoroutine(FadeOutToDeath());
                StartCoroutine(SetLosePanel());
            }
        }
        else
        {
            // Bosses 1 to 4 are the kinds 6, 7, 8 and 10, as SetTypeOfCharacter pairs them.
            if (typeOfCharacter == 6)
            {
                // The value is passed as it stands after the hit and before the death check, so
                // the killing hit also reports zero or less.
                gameManager.SetBoss1Health(healthPoints);
            }
            if (typeOfCharacter == 7)
            {
                gameManager.SetBoss2Health(healthPoints);
            }
            if (typeOfCharacter == 8)
            {
                gameManager.SetBoss3Health(healthPoints);
            }
            if (typeOfCharacter == 10)
            {
                gameManager.SetBoss4Health(healthPoints);
            }

            // The training dummy (9) never dies.
            if (healthPoints <= 0 && typeOfCharacter != 9)
            {
                // SetEnemyDeath runs first, so the enemy is already unspawned and off its cell
                // when the kill is counted. Only CountKill reads the attacker.
                SetEnemyDeath(typeOfDamage);
                CountKill(attacker);
            }
        }
    }

    /// <summary>
    /// Melee, arrow and knife split a demon in two; blast, fire and holy light (4 to 6) burst it with
    /// SetDemonExplosionDeath, whose demonType is the kind minus one. The warrior (1) has its own
    /// still body for arrow and knife and bursts otherwise. Bosses fade out with their death sound.
    /// The enemy then leaves its cell and stops counting as spawned.
    /// </summary>
    void SetEnemyDeath(int typeOfDamage)
    {
        // Blast (4), bolt, fire and magic (5) and holy light (6) count as burst; melee, arrow and
        // knife (1 to 3) do not.
        bool isBurst = typeOfDamage >= 4;

        switch (typeOfCharacter)
        {
            case 1: //warrior
                if (typeOfDamage == 2 || typeOfDamage == 3)
                {
                    // Arrow (2) gives index 0 and knife (3) gives index 1 of
                    // warriorDemonArrowKniveSprites.
                    SetDemonWarriorArrowKniveDeath(typeOfDamage - 2);
                }
                else
                {
                    // Melee and every burst type end here for the warrior, which reads sprites 4
                    // to 7.
                    SetDemonExplosionDeath(0);
                }
                break;
            case 2: //archer
                if (isBurst) { SetDemonExplosionDeath(1); } else { SetDemonArcherDeath(); }
                break;
            case 3: //witch
                if (isBurst) { SetDemonExplosionDeath(2); } else { SetDemonWitchDeath(); }
                break;
            case 4: //witch riser
                if (isBurst) { SetDemonExplosionDeath(3); } else { SetDemonWitchRiserDeath(); }
                break;
            case 5: //demon master
                if (isBurst) { SetDemonExplosionDeath(4); } else { SetDemonMasterDeath(); }
                break;
            case 6:
            case 7:
            case 8:
                // Kinds 6 to 8 share one death sound. Only the main sprite fades here; the shadow
                // fades in the shared cleanup below.
                gameManager.bossDeathAudio.Play();
                LeanTween.alpha(characterMainSprite, 0f, 0.5f);
                break;
            case 10: //witch boss
                gameManager.witchBossDeathAudio.Play();
                LeanTween.alpha(characterMainSprite, 0f, 0.5f);
                break;
            case 11: //possessed man, 4 is its fire death
                // Arrow 2 passes 2 and knife 3 passes 3, while holy light 6 and blast 4 both pass
                // 4.
                SetPossessedManDeath(isBurst ? 4 : typeOfDamage);
                break;
        }

        // SetTypeOfCharacter brings the shadow back when the character spawns again.
        LeanTween.alpha(characterShadowSprite, 0f, 0.1f);
        // Nothing waits for the body-part animations started above; they keep running while
        // FadeOutToDeath starts and ResetCharacter runs.
        StartCoroutine(FadeOutToDeath());
        ResetCharacter();

        hasSpawn = false;
        // A jump kill lands the player on this cell, and the cell stays the player's.
        if (gameGenerator.Player1.GetComponent<Character>().currentPositionCell != currentPositionCell)
        {
            // The cell is reached through the WalkableNodeCell on the grid node keyed by
            // currentPositionCell. Clearing isOcupied frees the cell for other characters.
            gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = false;
        }
    }

    /// <summary>
    /// The lifetime kill counters are saved at once and their achievements asked for on every kill
    /// past each threshold, like the other counters. Witches are the kinds 3, 4 and 10. With Demon
    /// Slayer the first kill of each player turn restores one health; demonSlayerCounter counts the
    /// turn's kills and is zeroed before the NPC turn and on the stairs.
    /// </summary>
    void CountKill(GameObject attacker)
    {
        gameManager.demonsKilled++;
        // Each counter is saved under its own tag in the same main.txt file as soon as it changes,
        // so the kill is stored even if the run ends right after.
        ES2.Save(gameManager.demonsKilled, "main.txt?tag=demonsKilled");
        if (gameManager.demonsKilled >= 100)
        {
            gameManager.gameObject.GetComponent<Achievements>().UnlockAchievement("ACHIEVEMENT_ID_100_DEMONS_KILLED");
        }
        if (gameManager.demonsKilled >= 500)
        {
            // A kill at or past 500 asks for both achievements, the 100 one first.
            gameManager.gameObject.GetComponent<Achievements>().UnlockAchievement("ACHIEVEMENT_ID_500_DEMONS_KILLED");
        }

        if (typeOfCharacter == 3 || typeOfCharacter == 4 || typeOfCharacter == 10)
        {
            // A witch kill raises both counters: demonsKilled above and witchesKilled here.
            gameManager.witchesKilled++;
            ES2.Save(gameManager.witchesKilled, "main.txt?tag=witchesKilled");
            if (gameManager.witchesKilled >= 50)
            {
                gameManager.gameObject.GetComponent<Achievements>().UnlockAchievement("ACHIEVEMENT_ID_50_WITCHES_KILLED");
            }
        }

        // demonSlayerCounter is private, but C# lets one Character reach another Character's
        // private field. The turn count therefore lives on the player's instance, not on the dying
        // enemy.
        Character killer = attacker.GetComponent<Character>();
        if (killer.isPlayer && gameManager.HasDemonSlayer())
        {
            killer.demonSlayerCounter++;
            // Three kills in one player turn give counts 1, 2 and 3. Only the first restores one
            // health and adds to vampiric.
            if (killer.demonSlayerCounter == 1)
            {
                killer.RestoreHealth(1);
                gameManager.vampiric++;
                ES2.Save(gameManager.vampiric, "main.txt?tag=vampiric");
                if (gameManager.vampiric >= 20)
                {
                    gameManager.gameObject.GetComponent<Achievements>().UnlockAchievement("ACHIEVEMENT_ID_20_VAMPIRIC");
                }
            }
        }
    }

    void SetDemonWarriorArrowKniveDeath(int number)
    {
        demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().sprite = warriorDemonArrowKniveSprites[number];
        characterMainSprite.SetActive(false);
        // The last death left this body at alpha 0, so it is made opaque again and put back at the
        // body's start offset. The main sprite is hidden first, so the two never show together.
        demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        demonWarriorArrowKniveBody.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
        demonWarriorArrowKniveBody.SetActive(true);

        // The body stays still, waits 0.3 seconds and then fades over 0.3, so it is gone 0.6
        // seconds after the hit.
        LeanTween.alpha(demonWarriorArrowKniveBody, 0f, 0.3f).setDelay(0.3f);
    }

    void SetDemonExplosionDeath(int demonType)
    {
        // Each demonType reads four consecutive sprites starting at 8*demonType+4; demonType 2
        // reads 20 to 23. A value outside 0 to 4 leaves the parts with whatever sprites they last
        // held.
        if(demonType == 0)
        {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[4];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[5];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[6];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[7];
        }
        if (demonType == 1)
        {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[12];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[13];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[14];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[15];
        }
        if (demonType == 2)
        {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[20];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[21];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[22];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[23];
        }
        if (demonType == 3)
        {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[28];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[29];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[30];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[31];
        }
        if (demonType == 4)
        {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[36];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[37];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[38];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[39];
        }

        characterMainSprite.SetActive(false);

        Random.Range(0, 2);

        // The last burst left these parts faded, moved and turned. They go back to opaque, the
        // body's start offset and no rotation, so a second death on this object starts from the
        // same pose.
        demonBodyPart5.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        demonBodyPart6.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        demonBodyPart7.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        demonBodyPart8.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

        demonBodyPart5.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
        demonBodyPart6.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
        demonBodyPart7.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
        demonBodyPart8.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

        demonBodyPart5.transform.localRotation = Quaternion.identity;
        demonBodyPart6.transform.localRotation = Quaternion.identity;
        demonBodyPart7.transform.localRotation = Quaternion.identity;
        demonBodyPart8.transform.localRotation = Quaternion.identity;

        demonBodyPart5.SetActive(true);
        demonBodyPart6.SetActive(true);
        demonBodyPart7.SetActive(true);
        demonBodyPart8.SetActive(true);

        // Four parts fly outward over 0.4 seconds to fixed offsets while turning. The fade starts
        // at 0.2 seconds and lasts 0.3, so they vanish at 0.5 seconds, 0.1 after the motion ends.
        LeanTween.moveLocal(demonBodyPart5, new Vector3(-29.6f, 29.8f, 0f), 0.4f);
        LeanTween.moveLocal(demonBodyPart6, new Vector3(22.4f, 28.8f, 0f), 0.4f);
        LeanTween.moveLocal(demonBodyPart7, new Vector3(-7.6f, 13.3f, 0f), 0.4f);
        LeanTween.moveLocal(demonBodyPart8, new Vector3(-27.2f, -22f, 0f), 0.4f);

        LeanTween.rotateLocal(demonBodyPart5, new Vector3(0f, 0f, 26.2f), 0.4f);
        LeanTween.rotateLocal(demonBodyPart6, new Vector3(0f, 0f, -28.78f), 0.4f);
        LeanTween.rotateLocal(demonBodyPart7, new Vector3(0f, 0f, 18.16f), 0.4f);
        LeanTween.rotateLocal(demonBodyPart8, new Vector3(0f, 0f, -22.22f), 0.4f);

        LeanTween.alpha(demonBodyPart5, 0f, 0.3f).setDelay(0.2f);
        LeanTween.alpha(demonBodyPart6, 0f, 0.3f).setDelay(0.2f);
        LeanTween.alpha(demonBodyPart7, 0f, 0.3f).setDelay(0.2f);
        LeanTween.alpha(demonBodyPart8, 0f, 0.3f).setDelay(0.2f);
    }


    void SetDemonArcherDeath()
    {
        characterMainSprite.SetActive(false);

        // With int bounds Random.Range(0, 2) returns 0 or 1, never 2, so each of the two poses has
        // even odds.
        int chooseType = Random.Range(0, 2);

        if(chooseType == 0)
        {
            demonBodyPart1.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[8];
            demonBodyPart2.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[9];

            demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            demonBodyPart1.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart2.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

            demonBodyPart1.transform.localRotation = Quaternion.identity;

            demonBodyPart1.SetActive(true);
            demonBodyPart2.SetActive(true);

            // Pose 0: part 1 lifts to y 30 and turns 20 degrees while part 2 stays at the body's
            // spot. Both fade from 0.2 to 0.5 seconds.
            LeanTween.moveLocal(demonBodyPart1, new Vector3(-1.6f, 30f, 0f), 0.4f);

            LeanTween.rotateLocal(demonBodyPart1, new Vector3(0f, 0f, 20f), 0.4f);

            LeanTween.alpha(demonBodyPart1, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart2, 0f, 0.3f).setDelay(0.2f);
        }


        if (chooseType == 1)
        {
            demonBodyPart3.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[10];
            demonBodyPart4.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[11];

            demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            demonBodyPart3.transform.localRotation = Quaternion.identity;
            demonBodyPart4.transform.localRotation = Quaternion.identity;

            demonBodyPart3.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart4.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

            demonBodyPart3.SetActive(true);
            demonBodyPart4.SetActive(true);

            // Pose 1: parts 3 and 4 slide to x -12 and 12 and tilt 10 degrees in opposite
            // directions, fading on the same timing as pose 0.
            LeanTween.moveLocal(demonBodyPart3, new Vector3(-12f, 2.2f, 0f), 0.4f);
            LeanTween.moveLocal(demonBodyPart4, new Vector3(12f, 2.2f, 0f), 0.4f);

            LeanTween.rotateLocal(demonBodyPart3, new Vector3(0f, 0f, 10f), 0.4f);
            LeanTween.rotateLocal(demonBodyPart4, new Vector3(0f, 0f, -10f), 0.4f);

            LeanTween.alpha(demonBodyPart3, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart4, 0f, 0.3f).setDelay(0.2f);
        }
    }

    /// <summary>
    /// Same two poses and timing as the archer, with sprites 16 and 17 or 18 and 19 from the
    /// witch's block.
    /// </summary>
    void SetDemonWitchDeath()
    {
        characterMainSprite.SetActive(false);

        int chooseType = Random.Range(0, 2);

        if (chooseType == 0)
        {
            demonBodyPart1.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[16];
            demonBodyPart2.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[17];

            demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            demonBodyPart1.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart2.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

            demonBodyPart1.transform.localRotation = Quaternion.identity;

            demonBodyPart1.SetActive(true);
            demonBodyPart2.SetActive(true);

            LeanTween.moveLocal(demonBodyPart1, new Vector3(-1.6f, 30f, 0f), 0.4f);

            LeanTween.rotateLocal(demonBodyPart1, new Vector3(0f, 0f, 20f), 0.4f);

            LeanTween.alpha(demonBodyPart1, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart2, 0f, 0.3f).setDelay(0.2f);
        }


        if (chooseType == 1)
        {
            demonBodyPart3.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[18];
            demonBodyPart4.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[19];

            demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            demonBodyPart3.transform.localRotation = Quaternion.identity;
            demonBodyPart4.transform.localRotation = Quaternion.identity;

            demonBodyPart3.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart4.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

            demonBodyPart3.SetActive(true);
            demonBodyPart4.SetActive(true);

            LeanTween.moveLocal(demonBodyPart3, new Vector3(-12f, 2.2f, 0f), 0.4f);
            LeanTween.moveLocal(demonBodyPart4, new Vector3(12f, 2.2f, 0f), 0.4f);

            LeanTween.rotateLocal(demonBodyPart3, new Vector3(0f, 0f, 10f), 0.4f);
            LeanTween.rotateLocal(demonBodyPart4, new Vector3(0f, 0f, -10f), 0.4f);

            LeanTween.alpha(demonBodyPart3, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart4, 0f, 0.3f).setDelay(0.2f);
        }
    }

    /// <summary>
    /// Same two poses as the archer, with sprites 24 and 25 or 26 and 27 from the riser's block.
    /// </summary>
    void SetDemonWitchRiserDeath()
    {
        characterMainSprite.SetActive(false);

        int chooseType = Random.Range(0, 2);

        if (chooseType == 0)
        {
            demonBodyPart1.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[24];
            demonBodyPart2.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[25];

            demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            demonBodyPart1.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart2.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

            demonBodyPart1.transform.localRotation = Quaternion.identity;

            demonBodyPart1.SetActive(true);
            demonBodyPart2.SetActive(true);

            LeanTween.moveLocal(demonBodyPart1, new Vector3(-1.6f, 30f, 0f), 0.4f);

            LeanTween.rotateLocal(demonBodyPart1, new Vector3(0f, 0f, 20f), 0.4f);

            LeanTween.alpha(demonBodyPart1, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart2, 0f, 0.3f).setDelay(0.2f);
        }


        if (chooseType == 1)
        {
            demonBodyPart3.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[26];
            demonBodyPart4.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[27];

            demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            demonBodyPart3.transform.localRotation = Quaternion.identity;
            demonBodyPart4.transform.localRotation = Quaternion.identity;

            demonBodyPart3.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart4.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

            demonBodyPart3.SetActive(true);
            demonBodyPart4.SetActive(true);

            LeanTween.moveLocal(demonBodyPart3, new Vector3(-12f, 2.2f, 0f), 0.4f);
            LeanTween.moveLocal(demonBodyPart4, new Vector3(12f, 2.2f, 0f), 0.4f);

            LeanTween.rotateLocal(demonBodyPart3, new Vector3(0f, 0f, 10f), 0.4f);
            LeanTween.rotateLocal(demonBodyPart4, new Vector3(0f, 0f, -10f), 0.4f);

            LeanTween.alpha(demonBodyPart3, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart4, 0f, 0.3f).setDelay(0.2f);
        }
    }

    /// <summary>
    /// Same two poses as the archer, with sprites 32 and 33 or 34 and 35 from the demon master's
    /// block.
    /// </summary>
    void SetDemonMasterDeath()
    {
        characterMainSprite.SetActive(false);

        int chooseType = Random.Range(0, 2);

        if (chooseType == 0)
        {
            demonBodyPart1.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[32];
            demonBodyPart2.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[33];

            demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            demonBodyPart1.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart2.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

            demonBodyPart1.transform.localRotation = Quaternion.identity;

            demonBodyPart1.SetActive(true);
            demonBodyPart2.SetActive(true);

            LeanTween.moveLocal(demonBodyPart1, new Vector3(-1.6f, 30f, 0f), 0.4f);

            LeanTween.rotateLocal(demonBodyPart1, new Vector3(0f, 0f, 20f), 0.4f);

            LeanTween.alpha(demonBodyPart1, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart2, 0f, 0.3f).setDelay(0.2f);
        }


        if (chooseType == 1)
        {
            demonBodyPart3.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[34];
            demonBodyPart4.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[35];

            demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            demonBodyPart3.transform.localRotation = Quaternion.identity;
            demonBodyPart4.transform.localRotation = Quaternion.identity;

            demonBodyPart3.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart4.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

            demonBodyPart3.SetActive(true);
            demonBodyPart4.SetActive(true);

            LeanTween.moveLocal(demonBodyPart3, new Vector3(-12f, 2.2f, 0f), 0.4f);
            LeanTween.moveLocal(demonBodyPart4, new Vector3(12f, 2.2f, 0f), 0.4f);

            LeanTween.rotateLocal(demonBodyPart3, new Vector3(0f, 0f, 10f), 0.4f);
            LeanTween.rotateLocal(demonBodyPart4, new Vector3(0f, 0f, -10f), 0.4f);

            LeanTween.alpha(demonBodyPart3, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart4, 0f, 0.3f).setDelay(0.2f);
        }
    }

    void SetPossessedManDeath(int typeOfDeath)
    {
        // The weapon is hidden for every death type, before the branch is chosen.
        characterWeaponSprite.SetActive(false);
        // melee
		if(typeOfDeath == 1)
		{
            characterMainSprite.SetActive(false);

            // Same two melee poses as the demons, but the lifted pair takes possessed sprites 2
            // and 3 and the sliding pair takes 0 and 1.
            int chooseType = Random.Range(0, 2);
            if (chooseType == 0)
            {
                demonBodyPart1.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[2];
                demonBodyPart2.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[3];

                demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

                demonBodyPart1.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
                demonBodyPart2.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

                demonBodyPart1.transform.localRotation = Quaternion.identity;

                demonBodyPart1.SetActive(true);
                demonBodyPart2.SetActive(true);

                LeanTween.moveLocal(demonBodyPart1, new Vector3(-1.6f, 30f, 0f), 0.4f);

                LeanTween.rotateLocal(demonBodyPart1, new Vector3(0f, 0f, 20f), 0.4f);

                LeanTween.alpha(demonBodyPart1, 0f, 0.3f).setDelay(0.2f);
                LeanTween.alpha(demonBodyPart2, 0f, 0.3f).setDelay(0.2f);
            }


            if (chooseType == 1)
            {
                demonBodyPart3.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[0];
                demonBodyPart4.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[1];

                demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

                demonBodyPart3.transform.localRotation = Quaternion.identity;
                demonBodyPart4.transform.localRotation = Quaternion.identity;

                demonBodyPart3.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
                demonBodyPart4.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

                demonBodyPart3.SetActive(true);
                demonBodyPart4.SetActive(true);

                LeanTween.moveLocal(demonBodyPart3, new Vector3(-12f, 2.2f, 0f), 0.4f);
                LeanTween.moveLocal(demonBodyPart4, new Vector3(12f, 2.2f, 0f), 0.4f);

                LeanTween.rotateLocal(demonBodyPart3, new Vector3(0f, 0f, 10f), 0.4f);
                LeanTween.rotateLocal(demonBodyPart4, new Vector3(0f, 0f, -10f), 0.4f);

                LeanTween.alpha(demonBodyPart3, 0f, 0.3f).setDelay(0.2f);
                LeanTween.alpha(demonBodyPart4, 0f, 0.3f).setDelay(0.2f);
            }
           
        }
		// arrow
		if(typeOfDeath == 2)
		{
            // Arrow death shows still body 5 with the warrior's timing: opaque at once, fading
            // from 0.3 to 0.6 seconds.
            demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[5];
            characterMainSprite.SetActive(false);
            demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonWarriorArrowKniveBody.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonWarriorArrowKniveBody.SetActive(true);

            LeanTween.alpha(demonWarriorArrowKniveBody, 0f, 0.3f).setDelay(0.3f);
        }
		// knive
		if(typeOfDeath == 3)
		{
            // Knife death works like the arrow one but shows sprite 4.
            demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[4];
            characterMainSprite.SetActive(false);
            demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonWarriorArrowKniveBody.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonWarriorArrowKniveBody.SetActive(true);

            LeanTween.alpha(demonWarriorArrowKniveBody, 0f, 0.3f).setDelay(0.3f);
        }
		// fire
		if(typeOfDeath == 4)
		{
            // Fire reuses the demon burst motion and timing, with possessed sprites 6 to 9 on
            // parts 5 to 8.
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[6];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[7];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[8];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = possessedMenDeathSprites[9];

            characterMainSprite.SetActive(false);

            demonBodyPart5.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart6.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart7.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            demonBodyPart8.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            demonBodyPart5.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart6.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart7.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
            demonBodyPart8.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

            demonBodyPart5.transform.localRotation = Quaternion.identity;
            demonBodyPart6.transform.localRotation = Quaternion.identity;
            demonBodyPart7.transform.localRotation = Quaternion.identity;
            demonBodyPart8.transform.localRotation = Quaternion.identity;

            demonBodyPart5.SetActive(true);
            demonBodyPart6.SetActive(true);
            demonBodyPart7.SetActive(true);
            demonBodyPart8.SetActive(true);

            LeanTween.moveLocal(demonBodyPart5, new Vector3(-29.6f, 29.8f, 0f), 0.4f);
            LeanTween.moveLocal(demonBodyPart6, new Vector3(22.4f, 28.8f, 0f), 0.4f);
            LeanTween.moveLocal(demonBodyPart7, new Vector3(-7.6f, 13.3f, 0f), 0.4f);
            LeanTween.moveLocal(demonBodyPart8, new Vector3(-27.2f, -22f, 0f), 0.4f);

            LeanTween.rotateLocal(demonBodyPart5, new Vector3(0f, 0f, 26.2f), 0.4f);
            LeanTween.rotateLocal(demonBodyPart6, new Vector3(0f, 0f, -28.78f), 0.4f);
            LeanTween.rotateLocal(demonBodyPart7, new Vector3(0f, 0f, 18.16f), 0.4f);
            LeanTween.rotateLocal(demonBodyPart8, new Vector3(0f, 0f, -22.22f), 0.4f);

            LeanTween.alpha(demonBodyPart5, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart6, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart7, 0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart8, 0f, 0.3f).setDelay(0.2f);
        }
    }
    /// <summary>
    /// Shadow, weapon and shield fade in 0.1 seconds and the wings hide at once. Only melee (1),
    /// arrow (2) and fire (5) add a body death of their own.
    /// </summary>
    void DeathPlayerFadeOut(int typeOfDamage)
    {
        LeanTween.alpha(characterShadowSprite, 0f, 0.1f);
        LeanTween.alpha(characterWeaponSprite, 0f, 0.1f);
        LeanTween.alpha(characterShieldSprite, 0f, 0.1f);

        characterWingLeft.SetActive(false);
        characterWingRight.SetActive(false);
        //melee
        if(typeOfDamage == 1)
        {
            SetDeathByMeleePlayer();
        }
        //arrow
        if (typeOfDamage == 2)
        {
            SetDeathByArrowPlayer();
        }
        // fire
        if (typeOfDamage == 5)
        {
            SetDeathByFirePlayer();
        }

        // Each track is checked on its own, so every one that is playing fades over 0.5 seconds.
        // FadeOut runs as a coroutine on this character, so it stops if this object is disabled.
        if (gameManager.normalLevelsMusic.isPlaying)
        {
            StartCoroutine(gameManager.FadeOut(gameManager.normalLevelsMusic, 0.5f));
        }
        if (gameManager.hardLevelsMusic.isPlaying)
        {
            StartCoroutine(gameManager.FadeOut(gameManager.hardLevelsMusic, 0.5f));
        }
        if (gameManager.bossLevelMusic.isPlaying)
        {
            StartCoroutine(gameManager.FadeOut(gameManager.bossLevelMusic, 0.5f));
        }
    }
}
