/*
 * Plays the player character's death animations, resets its visible gear for a new or loaded run,
 * saves the best score, shows the lose screen, and starts or stops movement. Each death method
 * hides the intact sprite and resets up to four spare body-part objects to one pose. It gives them
 * sprites from heroDeathSprites, tweens and fades them with LeanTween, then starts
 * DisablePlayerBodyParts to hide them once the fade ends. SetLosePanel calls SetScoreStuff first,
 * then clears the saved-game flag and shows the lose panel after a tinted fade. FadeAwayPlayer and
 * ShowCharacter work on the same seven sprites, one taking alpha to zero and the other setting it
 * back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Gamelogic.Grids;
using UnityEngine.UI;
using Random=UnityEngine.Random;
using System.Linq;

public partial class Character : MonoBehaviour
{
    //0-1 head and hair
    //2-3 arm arms
    //4-7 0-left arm, 1-right arm, 2-left leg, 3-right leg
    //8 burnt sprite
    //9 headshot sprite, the arms are the same from the 0-1 sprites, but the head goes high in the sky
    void SetDeathByMeleePlayer()
    {
        // Colors are reset to opaque white because earlier deaths leave these parts faded to alpha
        // 0 by LeanTween.alpha; without this a reused part would stay invisible.
        heroBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        heroBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        heroBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        heroBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);


        // All four parts start stacked at the same local point, and the moveLocal targets below
        // are local positions from that same origin, so part 1 in branch 0 rises from y 2.60 to y
        // 30.
        heroBodyPart1.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);
        heroBodyPart2.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);
        heroBodyPart3.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);
        heroBodyPart4.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);

        // Rotations are cleared so each rotateLocal tween starts from zero rather than from the
        // angle a previous death left behind.
        heroBodyPart1.transform.localRotation = Quaternion.identity;
        heroBodyPart2.transform.localRotation = Quaternion.identity;
        heroBodyPart3.transform.localRotation = Quaternion.identity;
        heroBodyPart4.transform.localRotation = Quaternion.identity;

        // Hides the intact character so only the loose parts are seen.
        characterMainSprite.SetActive(false);

        //random two distinct and fix sprites for this. Whatever the sprite, we want the head to go further up on this type of attack.
        //(animation is more dramatic)
        int randomChoose = Random.Range(0, 2);

        // Random.Range with int arguments excludes the maximum, so randomChoose is 0 or 1 and
        // exactly one of the two branches runs.
        if (randomChoose == 0)
        {
            // Branch 0 uses sprites 0 and 1. Only part 1 moves and tilts, while part 2 stays at
            // the start point; both fade.
            heroBodyPart1.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[0];
            heroBodyPart2.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[1];

            heroBodyPart1.SetActive(true);
            heroBodyPart2.SetActive(true);

            // Part 1 travels from (-1.60, 2.60) to (-13, 30), about 27 units up in 0.8 s, while
            // turning 30 degrees.
            LeanTween.moveLocal(heroBodyPart1, new Vector3(-13f, 30f, 0f), 0.8f);
            LeanTween.rotateLocal(heroBodyPart1, new Vector3(0f, 0f, 30f), 0.8f);
            // The fade waits 0.4 s and lasts 0.4 s, so it ends at 0.8 s together with the move;
            // the 0.9 s disable comes 0.1 s later.
            LeanTween.alpha(heroBodyPart1, 0f, 0.40f).setDelay(0.4f);
            LeanTween.alpha(heroBodyPart2, 0f, 0.40f).setDelay(0.4f);

           
        }

        if (randomChoose == 1)
        {
            heroBodyPart3.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[2];
            heroBodyPart4.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[3];

            heroBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            heroBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            heroBodyPart3.transform.localRotation = Quaternion.identity; 
            heroBodyPart4.transform.localRotation = Quaternion.identity; 

            heroBodyPart3.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);
            heroBodyPart4.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);

            heroBodyPart3.SetActive(true);
            heroBodyPart4.SetActive(true);

            // Parts 3 and 4 split symmetrically: x goes to -12 and +12 with opposite 10 degree
            // turns, while y drops slightly from 2.60 to 2.2.
            LeanTween.moveLocal(heroBodyPart3, new Vector3(-12f, 2.2f, 0f), 0.8f);
            LeanTween.moveLocal(heroBodyPart4, new Vector3(12f, 2.2f, 0f), 0.8f);

            LeanTween.rotateLocal(heroBodyPart3, new Vector3(0f, 0f, 10f), 0.8f);
            LeanTween.rotateLocal(heroBodyPart4, new Vector3(0f, 0f, -10f), 0.8f);

            LeanTween.alpha(heroBodyPart3, 0f, 0.40f).setDelay(0.4f); 
            LeanTween.alpha(heroBodyPart4, 0f, 0.40f).setDelay(0.4f);
        }

        // Deactivates all four parts after the wait, including any that this branch never showed.
        StartCoroutine(DisablePlayerBodyParts(0.9f));
    }

    /// <summary>
    /// Two equally likely outcomes: the headshot sprite 9 fading in place on part 1, or the
    /// four-limb split using sprites 4 to 7.
    /// </summary>
    void SetDeathByArrowPlayer()
    {
        int random = Random.Range(0, 2);
        if(random == 0)
        {
            characterMainSprite.SetActive(false);

            // This branch resets and shows only part 1; parts 2 to 4 are not touched here and are
            // simply deactivated by the coroutine.
            heroBodyPart1.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[9];
            heroBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            heroBodyPart1.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);

            heroBodyPart1.transform.localRotation = Quaternion.identity;

            heroBodyPart1.SetActive(true);

            LeanTween.alpha(heroBodyPart1, 0f, 0.40f).setDelay(0.4f);

            StartCoroutine(DisablePlayerBodyParts(0.9f));
        }
        else
        {
            characterMainSprite.SetActive(false);

            heroBodyPart1.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[4];
            heroBodyPart2.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[5];
            heroBodyPart3.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[6];
            heroBodyPart4.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[7];

            heroBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            heroBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            heroBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            heroBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            heroBodyPart1.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);
            heroBodyPart2.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);
            heroBodyPart3.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);
            heroBodyPart4.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);

            heroBodyPart1.transform.localRotation = Quaternion.identity;
            heroBodyPart2.transform.localRotation = Quaternion.identity;
            heroBodyPart3.transform.localRotation = Quaternion.identity;
            heroBodyPart4.transform.localRotation = Quaternion.identity;

            heroBodyPart1.SetActive(true);
            heroBodyPart2.SetActive(true);
            heroBodyPart3.SetActive(true);
            heroBodyPart4.SetActive(true);

            // Part 1 rises to y 20, parts 2 and 3 fly left to x -25.3 and right to x 22.5 with
            // opposite 20 degree turns, and part 4 is not moved, fading where it starts.
            LeanTween.moveLocal(heroBodyPart1, new Vector3(-2.1f, 20f, 0f), 0.8f);
            LeanTween.moveLocal(heroBodyPart2, new Vector3(-25.3f, 6f, 0f), 0.8f);
            LeanTween.moveLocal(heroBodyPart3, new Vector3(22.5f, 6f, 0f), 0.8f);

            LeanTween.rotateLocal(heroBodyPart2, new Vector3(0f, 0f, -20f), 0.8f);
            LeanTween.rotateLocal(heroBodyPart3, new Vector3(0f, 0f, 20f), 0.8f);

            LeanTween.alpha(heroBodyPart1, 0f, 0.40f).setDelay(0.4f);
            LeanTween.alpha(heroBodyPart2, 0f, 0.40f).setDelay(0.4f);
            LeanTween.alpha(heroBodyPart3, 0f, 0.40f).setDelay(0.4f);
            LeanTween.alpha(heroBodyPart4, 0f, 0.40f).setDelay(0.4f);

            StartCoroutine(DisablePlayerBodyParts(0.9f));

        }

    }

    /// <summary>
    /// Fire death shows the burnt sprite 8 with slower timing: the fade starts at 0.75 s and ends
    /// at 1.5 s, and the disable coroutine waits the same 1.5 s, so the part is hidden just as it
    /// reaches alpha 0.
    /// </summary>
    void SetDeathByFirePlayer()
    {
        characterMainSprite.SetActive(false);

        heroBodyPart1.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[8];
        heroBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

        heroBodyPart1.transform.localPosition = new Vector3(-1.60f, 2.60f, 0f);

        heroBodyPart1.transform.localRotation = Quaternion.identity;

        heroBodyPart1.SetActive(true);

        LeanTween.alpha(heroBodyPart1, 0f, 0.75f).setDelay(0.75f);

        StartCoroutine(DisablePlayerBodyParts(1.5f));
    }

    /// <summary>
    /// Every death method starts this with a wait at or beyond its fade end, so parts vanish only
    /// once transparent. It runs on this MonoBehaviour, so StopMoving's StopAllCoroutines cancels
    /// it and leaves the parts active.
    /// </summary>
    IEnumerator DisablePlayerBodyParts(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        heroBodyPart1.SetActive(false);
        heroBodyPart2.SetActive(false);
        heroBodyPart3.SetActive(false);
        heroBodyPart4.SetActive(false);

    }

    /// <summary>
    /// After 0.1 s hides only the shadow; the other character sprites are left as they are.
    /// </summary>
    IEnumerator FadeOutToDeath()
    {
        yield return new WaitForSeconds(.1f);

        characterShadowSprite.SetActive(false);
    }

    /// <summary>
    /// Puts the character in its fresh-run state: main, shadow and weapon on; shield, wings and
    /// magic shield off; each ability icon hidden before ClearIconShows runs and the no-damage flag
    /// is set back to true.
    /// </summary>
    public void ShowCharacterForNewGame()
    {
        characterMainSprite.SetActive(true);
        characterShadowSprite.SetActive(true);
        // Shadow alpha 96/255 is about 0.38, the same semi-transparent value ShowCharacter uses.
        characterShadowSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 96f/255f);

        characterWeaponSprite.SetActive(true);
        characterShieldSprite.SetActive(false);

        characterWingLeft.SetActive(false);
        characterWingRight.SetActive(false);
        characterMagicShieldSprite.SetActive(false);

        gameManager.MagicShieldCooldownShow.SetActive(false);
        gameManager.ChargeIconShow.SetActive(false);
        gameManager.StunOnLandIconShow.SetActive(false);
        gameManager.LifeStealIconShow.SetActive(false);
        gameManager.ArcAttackIconShow.SetActive(false);
        gameManager.JumpKillerIconShow.SetActive(false);
        gameManager.UnstoppableBoltIconShow.SetActive(false);

        gameManager.ClearIconShows();
        gameManager.hasNotTakeDamage = true;

    }

    /// <summary>
    /// Rebuilds the visible gear from the gameManager's saved state, then places the character on
    /// its saved cell.
    /// </summary>
    public void ShowCharacterForLoadGame()
    {
        characterMainSprite.SetActive(true);
        characterShadowSprite.SetActive(true);
        characterShadowSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 96f/255f);


        characterWeaponSprite.SetActive(true);

        //if not has shield sprite turn off.
        if (gameManager.HasShield())
        {
            characterShieldSprite.SetActive(true);
            characterShieldSprite.GetComponent<SpriteRenderer>().sprite = shieldSprites[0];
        }
        else
        {
            characterShieldSprite.SetActive(false);
        }
        // This check runs after the shield check and only swaps the sprite to index 1; it never
        // activates the shield object, so the holy shield shows only when HasShield was also true.
        if(gameManager.HasHolyShield())
        {
            characterShieldSprite.GetComponent<SpriteRenderer>().sprite = shieldSprites[1];
        }

        // There is no else, so if the wings are not owned they keep whatever active state they
        // already had.
        if (gameManager.HasAngelWings())
        {
            characterWingLeft.SetActive(true);
            characterWingRight.SetActive(true);
        }

        // The saved PlayerPosition is a child index under gameGenerator. The same key is read
        // three times: for the hex coordinate, for the world position plus
        // characterVecCompensator, and to mark that cell occupied.
        currentPositionCell = gameGenerator.transform.GetChild(ES2.Load<int>("game.txt?tag=PlayerPosition")).GetComponent<WalkableNodeCell>().myFlatHexPoint;
        transform.position = gameGenerator.transform.GetChild(ES2.Load<int>("game.txt?tag=PlayerPosition")).transform.position + gameGenerator.characterVecCompensator;
        gameGenerator.transform.GetChild(ES2.Load<int>("game.txt?tag=PlayerPosition")).GetComponent<WalkableNodeCell>().isOcupied = true;

        // Refreshes the health display after the load has placed the character.
        gameManager.UpdatePlayerHealth();
    }

    /// <summary>
    /// Reactivates only the main sprite and shadow, but sets colors on all seven renderers, undoing
    /// FadeAwayPlayer's alpha 0. The shadow returns to 96/255 and the magic shield to 190/255
    /// rather than fully opaque.
    /// </summary>
    public void ShowCharacter()
    {
        characterMainSprite.SetActive(true);
        characterShadowSprite.SetActive(true);
                

        characterMainSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        characterShadowSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 96f/255f);
        characterWeaponSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        characterShieldSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        characterMagicShieldSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 190f/255f);
        characterWingLeft.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        characterWingRight.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Fades all seven sprites to alpha 0 over 0.5 s; the objects stay active, so ShowCharacter's
    /// color reset is what makes them visible again.
    /// </summary>
    public void FadeAwayPlayer()
    {
        LeanTween.alpha(characterMainSprite, 0f, 0.5f);
        LeanTween.alpha(characterShadowSprite, 0f, 0.5f);
        LeanTween.alpha(characterWeaponSprite, 0f, 0.5f);
        LeanTween.alpha(characterShieldSprite, 0f, 0.5f);
        LeanTween.alpha(characterMagicShieldSprite, 0f, 0.5f);
        LeanTween.alpha(characterWingLeft, 0f, 0.5f);
        LeanTween.alpha(characterWingRight, 0f, 0.5f);
    }

    /// <summary>
    /// GetDungeonChoosen values 0 to 3 pick slots score1 to score4. For example, with dungeon 2, a
    /// stored 150 and a current 200, it saves 200 to score3, uploads through
    /// UploadScoreLeaderboard3 and shows best 200. Any other value leaves previousScore at 0 and
    /// selects no slot.
    /// </summary>
    void SetScoreStuff()
    {
         int language = gameManager.GetLanguage();

        int previousScore = 0;
        if(gameManager.GetDungeonChoosen() == 0)
        {
            previousScore = ES2.Load<int>("main.txt?tag=score1");
        }
        if (gameManager.GetDungeonChoosen() == 1)
        {
            previousScore = ES2.Load<int>("main.txt?tag=score2");
        }
        if (gameManager.GetDungeonChoosen() == 2)
        {
            previousScore = ES2.Load<int>("main.txt?tag=score3");
        }
        if (gameManager.GetDungeonChoosen() == 3)
        {
            previousScore = ES2.Load<int>("main.txt?tag=score4");
        }

        // The test is strictly greater, so tying the record neither saves nor uploads.
        if (gameManager.GetCurrentScore() > previousScore)
        {
            if(gameManager.GetDungeonChoosen() == 0)
            {
                ES2.Save(gameManager.GetCurrentScore(), "main.txt?tag=score1");
            }
            if (gameManager.GetDungeonChoosen() == 1)
            {
                ES2.Save(gameManager.GetCurrentScore(), "main.txt?tag=score2");
            }
            if (gameManager.GetDungeonChoosen() == 2)
            {
                ES2.Save(gameManager.GetCurrentScore(), "main.txt?tag=score3");
            }
            if (gameManager.GetDungeonChoosen() == 3)
            {
                ES2.Save(gameManager.GetCurrentScore(), "main.txt?tag=score4");
            }
               
            
            // previousScore takes the new record so the best-score labels below show it instead of
            // the old value.
            previousScore = gameManager.GetCurrentScore();

            if(gameManager.GetDungeonChoosen() == 0)
            {
                gameManager.gameObject.GetComponent<Leaderboard>().UploadScoreLeaderboard1(gameManager.GetCurrentScore());
            }
            if (gameManager.GetDungeonChoosen() == 1)
            {
                gameManager.gameObject.GetComponent<Leaderboard>().UploadScoreLeaderboard2(gameManager.GetCurrentScore());
            }
            if (gameManager.GetDungeonChoosen() == 2)
            {
                gameManager.gameObject.GetComponent<Leaderboard>().UploadScoreLeaderboard3(gameManager.GetCurrentScore());
            }
            if (gameManager.GetDungeonChoosen() == 3)
            {
                gameManager.gameObject.GetComponent<Leaderboard>().UploadScoreLeaderboard4(gameManager.GetCurrentScore());
            }
        }

        // Languages 0, 1 and 2 each fill both score panels with the same text; any other value
        // leaves the labels unchanged.
        if (language == 0)
        {
            gameManager.newScoreShow1.GetComponent<Text>().text = "Score: " + gameManager.GetCurrentScore();
            gameManager.bestScoreShow1.GetComponent<Text>().text = "Your best: " + previousScore;

            gameManager.newScoreShow2.GetComponent<Text>().text = "Score: " + gameManager.GetCurrentScore();
            gameManager.bestScoreShow2.GetComponent<Text>().text = "Your best: " + previousScore;
        }
        if (language == 1)
        {
            gameManager.newScoreShow1.GetComponent<Text>().text = "Pontuação: " + gameManager.GetCurrentScore();
            gameManager.bestScoreShow1.GetComponent<Text>().text = "O seu melhor: " + previousScore;

            gameManager.newScoreShow2.GetComponent<Text>().text = "Pontuação: " + gameManager.GetCurrentScore();
            gameManager.bestScoreShow2.GetComponent<Text>().text = "O seu melhor: " + previousScore;

        }
        if (language == 2)
        {
            gameManager.newScoreShow1.GetComponent<Text>().text = "Puntuación: " + gameManager.GetCurrentScore();
            gameManager.bestScoreShow1.GetComponent<Text>().text = "Tu mejor: " + previousScore;

            gameManager.newScoreShow2.GetComponent<Text>().text = "Puntuación: " + gameManager.GetCurrentScore();
            gameManager.bestScoreShow2.GetComponent<Text>().text = "Tu mejor: " + previousScore;

        }

    }

    /// <summary>
    /// Sets up the lose screen: the score is saved first, then hasSavedGame is cleared so the run
    /// cannot be continued. The dark-red tint starts at alpha 0 and tweens to 0.25 over 1 s, and
    /// the Continue button is disabled with its label greyed to alpha 128/255. After 1.3 s the lose
    /// panel appears.
    /// </summary>
    IEnumerator SetLosePanel()
    {
        SetScoreStuff();

        ES2.Save(false, "main.txt?tag=hasSavedGame");
        gameManager.LoseImageDeath.GetComponent<Image>().color = new Color(.5f, 0f, 0f, 0f);

        gameManager.LoseImageDeath.SetActive(true);

        gameManager.DiedInTheSession();
        // Records the dungeon level of this death on the gameManager.
        gameManager.dungeonWhereItDied = gameManager.GetCurrentDungeonLevel();

        LeanTween.alpha(gameManager.LoseImageDeath.GetComponent<RectTransform>(), .25f, 1f);
        gameManager.ButtonContinue.GetComponent<Button>().interactable = false;
        gameManager.ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(240f/255f, 240f/255f, 240f/255f, 128f/255f);

        yield return new WaitForSeconds(1.3f);

        gameManager.LosePanel.SetActive(true);
    }

    public void StopMoving()
    {
        // Stops every coroutine on this behaviour, not only movement, so a pending
        // DisablePlayerBodyParts or SetLosePanel is cancelled as well.
        StopAllCoroutines();
        StopCoroutine("MoveCharacter");
    }

    public void SetMoveCharacter(IEnumerable<FlatHexPoint> path)
    {

        // Each call starts a new coroutine beside any walk already running, so StopMoving must be
        // called first to cancel the previous path.
        StartCoroutine(MoveCharacter(path));
    }
}
