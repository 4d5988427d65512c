/*
 * Runs the loadout screen, where loadout points are traded for packs of bolts, knives, HE grenades
 * and flash grenades, and also handles continuing a saved run, the two training stages, the
 * start-boost tooltips and the options controls. The loadout methods keep two sets of counters in
 * step: the pack counts shown on screen and the live equipment counts. Each bolt or knife pack
 * yields three items and each grenade pack yields one, and both paths end in
 * RefreshAllActionButton. Continue, training and the second training stage each start a 0.5-second
 * LeanTween fade to black, then run a coroutine that waits out the fade, swaps the menu for the
 * game view, builds the dungeon and fades back in. The option handlers save each toggle or slider
 * value under a tag in main.txt before applying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Refunds one point and takes one pack back from the chosen slot. It then redraws the points
    /// label, resets the Increase and Decrease buttons of all four slots, and recomputes the live
    /// equipment counts. The pack count is lowered with no zero check, so it depends on the
    /// Decrease button being disabled for empty slots.
    /// </summary>
    public void PressDecreasePack(int packNumber)
    {
        clickBackAudio.Play();
        // The refund happens before the label is drawn, so the text shows the new total.
        remainingLoadoutPoints++;
        // Only language values 0, 1 and 2 have a label text; any other value leaves the old text
        // in place.
        if (language == 0)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Remaining points: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        if (language == 1)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Pontos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        if (language == 2)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Puntos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";

        // A packNumber outside 0 to 3 still refunds the point but changes no slot.
        if (packNumber == 0)
        {
            numberOfBoltsLoadout--;
            numberOfBoltsLoadoutShow.GetComponent<Text>().text = numberOfBoltsLoadout + "";
        }
        if (packNumber == 1)
        {
            numberOfKniveLoadout--;
            numberOfKnivesLoadoutShow.GetComponent<Text>().text = numberOfKniveLoadout + "";
        }
        if (packNumber == 2)
        {
            numberOfHELoadout--;
            numberOfHELoadoutShow.GetComponent<Text>().text = numberOfHELoadout + "";
        }
        if (packNumber == 3)
        {
            numberOfFlashLoadout--;
            numberOfFlashLoadoutShow.GetComponent<Text>().text = numberOfFlashLoadout + "";
        }

        // When every point is back in the pool, each slot gets exactly one enabled button:
        // Increase if the slot is empty, Decrease if it still holds packs.
        if (remainingLoadoutPoints == maxLoadoutPoints)
        {
            if (numberOfBoltsLoadout == 0)
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
            }

            if (numberOfKniveLoadout == 0)
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
            }

            if (numberOfHELoadout == 0)
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
            }

            if (numberOfFlashLoadout == 0)
            {
                IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[3].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            // With fewer than the maximum points remaining, Increase stays enabled on every slot,
            // and Decrease is enabled only where the count is above zero.
            if (numberOfBoltsLoadout == 0)
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
            }

            if (numberOfKniveLoadout == 0)
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
            }

            if (numberOfHELoadout == 0)
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
            }

            if (numberOfFlashLoadout == 0)
            {
                IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[3].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
            }
        }

        // Bolt and knife packs are worth three items, grenade packs one. Example: 2 bolt packs
        // give numberOfBolts 6, and 1 HE pack gives numberOfGrenadesHE 1. These are the same sums
        // RefreshLoadoutPanel computes.
        numberOfBolts = numberOfBoltsLoadout * 3;
        numberOfKnives = numberOfKniveLoadout * 3;
        numberOfGrenadesHE = numberOfHELoadout;
        numberOfGrenadesStun = numberOfFlashLoadout;
        // Called last so the action buttons read the counts just assigned.
        RefreshAllActionButton();
    }

    /// <summary>
    /// The twin of PressDecreasePack: spends one loadout point on one more pack in the slot given by
    /// packNumber (0 bolts, 1 knives, 2 HE grenades, 3 flash grenades). No upper bound is checked
    /// here; once no point remains every Increase button is disabled.
    /// </summary>
    public void PressIncreasePack(int packNumber)
    {
        clickNormalAudio.Play();
        // The point is spent before the label and the button states below read
        // remainingLoadoutPoints, so both see the new total.
        remainingLoadoutPoints--;
        if (language == 0)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Remaining points: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        if (language == 1)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Pontos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        if (language == 2)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Puntos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";

        // As in PressDecreasePack, a packNumber outside 0 to 3 spends the point without adding a
        // pack.
        if (packNumber == 0)
        {
            numberOfBoltsLoadout++;
            numberOfBoltsLoadoutShow.GetComponent<Text>().text = numberOfBoltsLoadout + "";
        }
        if (packNumber == 1)
        {
            numberOfKniveLoadout++;
            numberOfKnivesLoadoutShow.GetComponent<Text>().text = numberOfKniveLoadout + "";
        }
        if (packNumber == 2)
        {
            numberOfHELoadout++;
            numberOfHELoadoutShow.GetComponent<Text>().text = numberOfHELoadout + "";
        }
        if (packNumber == 3)
        {
            numberOfFlashLoadout++;
            numberOfFlashLoadoutShow.GetComponent<Text>().text = numberOfFlashLoadout + "";
        }

        // Increase stays enabled while points remain; Decrease is enabled on slots holding at
        // least one pack.
        IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = remainingLoadoutPoints > 0;
        IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = remainingLoadoutPoints > 0;
        IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = remainingLoadoutPoints > 0;
        IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = remainingLoadoutPoints > 0;
        DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = numberOfBoltsLoadout > 0;
        DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = numberOfKniveLoadout > 0;
        DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = numberOfHELoadout > 0;
        DecreaseLoadoutButtons[3].GetComponent<Button>().interactable = numberOfFlashLoadout > 0;

        // Unlike PressDecreasePack, this path leaves the equipment sums to RefreshLoadoutPanel
        // instead of writing them inline.
        RefreshLoadoutPanel();
    }

    /// <summary>
    /// Overwrites the live equipment counts from the pack counts and redraws the action buttons.
    /// Example: 3 knife packs and 2 flash packs give 9 knives and 2 stun grenades; whatever the
    /// live counts held before is replaced.
    /// </summary>
    private void RefreshLoadoutPanel()
    {
        numberOfBolts = numberOfBoltsLoadout * 3;
        numberOfKnives = numberOfKniveLoadout * 3;
        numberOfGrenadesHE = numberOfHELoadout;
        numberOfGrenadesStun = numberOfFlashLoadout;
        RefreshAllActionButton();
    }

    /// <summary>
    /// Adds one pack's worth to the live counts only, leaving pack counters and points alone.
    /// Numbers 0 and 1 add 3 bolts or 3 knives, and 2 and 3 add one HE or one stun grenade. Any
    /// other number only redraws the buttons.
    /// </summary>
    public void IncreaseNumberOfGivenEquipmentNumber(int equipmentNumber)
    {
        if (equipmentNumber == 0)
            numberOfBolts = numberOfBolts + 3;
        if (equipmentNumber == 1)
            numberOfKnives = numberOfKnives + 3;
        if (equipmentNumber == 2)
            numberOfGrenadesHE = numberOfGrenadesHE + 1;
        if (equipmentNumber == 3)
            numberOfGrenadesStun = numberOfGrenadesStun + 1;
        RefreshAllActionButton();
    }

    /// <summary>
    /// Restores a saved run when main.txt flags one through the hasSavedGame tag. Abilities, item
    /// counts, cooldowns, dungeon, XP, level and health are read from game.txt, then the screen
    /// fades to black and SetBlackForLoadGame finishes the load. With no saved game, only the click
    /// sound plays.
    /// </summary>
    public void PressContinueButton()
    {
        clickNormalAudio.Play();
        if (ES2.Load<bool>("main.txt?tag=hasSavedGame"))
        {
            hasChargeAttack = ES2.Load<bool>("game.txt?tag=hasChargeAttack");
            hasKniveTraining = ES2.Load<bool>("game.txt?tag=hasKniveTraining");
            hasSmashingJump = ES2.Load<bool>("game.txt?tag=hasSmashingJump");
            hasLongJump = ES2.Load<bool>("game.txt?tag=hasLongJump");
            hasUnstoppableBolt = ES2.Load<bool>("game.txt?tag=hasUnstoppableBolt");
            hasShield = ES2.Load<bool>("game.txt?tag=hasShield");
            hasEndurance = ES2.Load<bool>("game.txt?tag=hasEndurance");
            hasDemonSlayer = ES2.Load<bool>("game.txt?tag=hasDemonSlayer");
            hasHolyShield = ES2.Load<bool>("game.txt?tag=hasHolyShield");
            hasDemonKiller = ES2.Load<bool>("game.txt?tag=hasDemonKiller");
            hasAngelsWings = ES2.Load<bool>("game.txt?tag=hasAngelsWings");
            hasJumpKill = ES2.Load<bool>("game.txt?tag=hasJumpKill");
            hasAngelShield = ES2.Load<bool>("game.txt?tag=hasAngelShield");

            // Each of these seven abilities that the save marks as owned passes its own icon
            // number to SetNewIconShow.
            if (hasJumpKill == true)
                SetNewIconShow(6);
            if (hasUnstoppableBolt == true)
                SetNewIconShow(7);
            if (hasDemonSlayer == true)
                SetNewIconShow(4);
            if (hasChargeAttack == true)
                SetNewIconShow(2);
            if (hasDemonKiller == true)
                SetNewIconShow(5);
            if (hasAngelShield == true)
                SetNewIconShow(1);
            if (hasSmashingJump == true)
                SetNewIconShow(3);
            jumpCooldown = ES2.Load<int>("game.txt?tag=jumpCooldown");

            // The live item counts come straight from the save, not from pack counts times three,
            // so the saved run keeps the exact items it had.
            numberOfKnives = ES2.Load<int>("game.txt?tag=numberOfKnives");
            numberOfBolts = ES2.Load<int>("game.txt?tag=numberOfBolts");
            numberOfGrenadesHE = ES2.Load<int>("game.txt?tag=numberOfGrenadesHE");
            numberOfGrenadesStun = ES2.Load<int>("game.txt?tag=numberOfGrenadesStun");
            magicShieldCooldown = ES2.Load<int>("game.txt?tag=magicShieldCooldown");

            dungeonChoosen = ES2.Load<int>("game.txt?tag=dungeonChoosen");
            // A Retry of the continued run offers the same loadout points as PressPlayDungeon.
            ResetLoadout();
            currentExperiencePoints = ES2.Load<int>("game.txt?tag=PlayerXP");
            currentDungeonLevel = ES2.Load<int>("game.txt?tag=currentLevel");
            Player1.GetComponent<Character>().healthPoints = ES2.Load<int>("game.txt?tag=PlayerHealth");
            Player1.GetComponent<Character>().maxHealthPoints = ES2.Load<int>("game.txt?tag=PlayerMaxHealth");
            // The fader is made fully transparent before activation, then tweened to alpha 1 over
            // 0.5 seconds. The coroutine waits those same 0.5 seconds, so the scene swap happens
            // behind a black screen.
            BlackFader.GetComponent<Image>().color = new Color(0,0,0,0);
            BlackFader.SetActive(true);
            LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeOutSine);
            // The coroutine is started by its name as a string, so renaming SetBlackForLoadGame
            // also requires changing this literal.
            StartCoroutine("SetBlackForLoadGame");
        }
    }

    /// <summary>
    /// Runs after the fade to black. It reopens the skill panel if the save says it was open, hides
    /// every menu element, shows the game view with level and XP, and picks music by level. It then
    /// rebuilds the saved dungeon and its enemies, shows the player, and restores the time and
    /// score counters.
    /// </summary>
    IEnumerator SetBlackForLoadGame()
    {
        yield return new WaitForSeconds(0.5f);

        // Decides later whether the fader is lifted: when the skill panel is reopened, the fader
        // stays active at full alpha behind it.
        bool hasSkillMenu = false;
        if (ES2.Load<bool>("game.txt?tag=isSkillPanelOpen") == true)
        {
            ResetCooldowns();
            SkillsPanel.SetActive(true);
            RefreshSkillPanel();
            hasSkillMenu = true;
        }
        lavaAmbientAudio.Play();
        GameNameHolder.SetActive(false);
        // The new game panel is moved to x 1020 rather than deactivated.
        NewGamePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(1020, 0);
        ButtonNewGame.SetActive(false);
        ButtonContinue.SetActive(false);
        ButtonTutorial.SetActive(false);
        ButtonOptionsMenu.SetActive(false);
        ButtonExit.SetActive(false);
        Boss1HealthHolder.SetActive(false);
        Boss2HealthHolder.SetActive(false);
        Boss3HealthHolder.SetActive(false);
        Boss4HealthHolder.SetActive(false);
        backgroundImage.SetActive(false);
        CompanyName.SetActive(false);
        PutGameStuff(false);

        ButtonPause.SetActive(true);
        CurrentLevelShow.SetActive(true);
        // The XP label has no language variant; the level label below does.
        experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
        if (language == 0)
            CurrentLevelShow.GetComponent<Text>().text = "Level " + currentDungeonLevel;
        if (language == 1)
            CurrentLevelShow.GetComponent<Text>().text = "Nível " + currentDungeonLevel;
        if (language == 2)
            CurrentLevelShow.GetComponent<Text>().text = "Nivel " + currentDungeonLevel;

        // Music is chosen by level band: 3 to 13 normal, 14 to 22 hard, 23 and above boss. Levels
        // below 3 start no music here. Example: a save at level 14 plays hardLevelsMusic.
        if (currentDungeonLevel >= 3 && currentDungeonLevel < 14)
            normalLevelsMusic.Play();
        if (currentDungeonLevel >= 14 && currentDungeonLevel < 23)
            hardLevelsMusic.Play();
        if (currentDungeonLevel >= 23)
            bossLevelMusic.Play();

        RefreshCoolsDownsForLoading();
        RefreshAllActionButton();
        // The saved dungeon's enemy set is chosen again for the levels after the loaded one.
        if (dungeonChoosen == 0) SetDungeon1Enemies();
        if (dungeonChoosen == 1) SetDungeon2Enemies();
        if (dungeonChoosen == 2) SetDungeon3Enemies();
        if (dungeonChoosen == 3) SetDungeon4Enemies();
        // The dungeon is generated only after the enemy set above is chosen, and before the
        // character is shown and movement is enabled.
        gameGenerator.GenerateLoadedDungeon(dungeonChoosen);
        gameGenerator.LoadNPC();

        Player1.GetComponent<Character>().ShowCharacterForLoadGame();
        gameGenerator.SetPlayerCanMove(true);
        // The 0.5-second wait below runs on both paths, so the restores after it always come half
        // a second after the dungeon is built.
        if(hasSkillMenu == false)
            LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        if (hasSkillMenu == false)
            BlackFader.SetActive(false);
        // The dungeon time, the being-hit and move scores, and currentScore are all taken from
        // main.txt, not game.txt.
        gameGenerator.StartCountingDungeonTime(ES2.Load<int>("main.txt?tag=currentDungeonTime"));

        Player1.GetComponent<Character>().SetCurrentBeingHitScore(ES2.Load<int>("main.txt?tag=currentBeingHitScore"));
        Player1.GetComponent<Character>().SetCurrentNumberOfMoveScore(ES2.Load<int>("main.txt?tag=currentNumberOfMovesScore"));
        currentScore = ES2.Load<int>("main.txt?tag=currentScore");

        // These four log lines reread the same tags restored just above and only write them to the
        // Unity console.
        Debug.Log(ES2.Load<int>("main.txt?tag=currentDungeonTime"));
        Debug.Log(ES2.Load<int>("main.txt?tag=currentBeingHitScore"));
        Debug.Log(ES2.Load<int>("main.txt?tag=currentNumberOfMovesScore"));
        Debug.Log(ES2.Load<int>("main.txt?tag=currentScore"));
    }

    /// <summary>
    /// Starts the training run. It records alreadyPlayed in main.txt, sets isTraining, clears every
    /// ability and item count and jumpCooldown, and gives the player 3 of 3 health and 0 XP. It
    /// then fades to black before SetBlackFaderToTutorial builds training dungeon 0.
    /// </summary>
    public void PressPlayTraining()
    {
        ES2.Save(true, "main.txt?tag=alreadyPlayed");
        clickStartAudio.Play();
        isTraining = true;
        hasChargeAttack = false;
        hasKniveTraining = false;
        hasSmashingJump = false;
        hasLongJump = false;
        hasUnstoppableBolt = false;
        hasShield = false;
        hasEndurance = false;
        hasDemonSlayer = false;
        hasHolyShield = false;
        hasDemonKiller = false;
        hasAngelsWings = false;
        hasJumpKill = false;
        hasAngelShield = false;

        jumpCooldown = 0;

        numberOfKnives = 0;
        numberOfBolts = 0;
        numberOfGrenadesHE = 0;
        numberOfGrenadesStun = 0;

        // SetBlackFaderToGenerateTrainingDungeon later passes trainingDungeonNumber to
        // SetTrainingDungeon, so whatever value it holds then picks the second stage's layout.
        trainingDungeonNumber = 0;

        Player1.GetComponent<Character>().maxHealthPoints = 3;
        Player1.GetComponent<Character>().healthPoints = 3;
        // Max health is set before health, and both are set before the character is shown for a
        // new game.
        Player1.GetComponent<Character>().ShowCharacterForNewGame();

        currentExperiencePoints = 0;
        experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;

        // Buttons are redrawn after the item counts are zeroed, so they reflect the empty
        // inventory.
        ResetCooldowns();
        RefreshAllActionButton();

        BlackFader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        BlackFader.SetActive(true);
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeOutSine);
        StartCoroutine("SetBlackFaderToTutorial");
    }

    /// <summary>
    /// Hides the second stage's panels at once, then waits for the fade to black. It swaps the menu
    /// for the game view titled Training 1, builds training dungeon 0, clears the three dummy hit
    /// counters and resets the five stage-two checkmarks to CheckMarkSprites[0]. Finally it fades
    /// in and opens the first tutorial panel.
    /// </summary>
    IEnumerator SetBlackFaderToTutorial()
    {
        Tutorial2Weapons.SetActive(false);
        Tutorial2WeaponsHints.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        GameNameHolder.SetActive(false);
        ButtonNewGame.SetActive(false);
        ButtonContinue.SetActive(false);
        ButtonTutorial.SetActive(false);
        ButtonOptionsMenu.SetActive(false);
        ButtonExit.SetActive(false);
        Boss1HealthHolder.SetActive(false);
        Boss2HealthHolder.SetActive(false);
        Boss3HealthHolder.SetActive(false);
        Boss4HealthHolder.SetActive(false);
        backgroundImage.SetActive(false);
        CompanyName.SetActive(false);
        PutGameStuff(false);

        ButtonPause.SetActive(true);
        CurrentLevelShow.SetActive(true);
        if (language == 0)
            CurrentLevelShow.GetComponent<Text>().text = "Training 1";
        if (language == 1)
            CurrentLevelShow.GetComponent<Text>().text = "Treinamento 1";
        if (language == 2)
            CurrentLevelShow.GetComponent<Text>().text = "Entrenamiento 1";
        SetTrainingDungeon(0);
        gameGenerator.SetPlayerCanMove(true);

        // The first stage's counters start at zero each time training begins, including on a
        // replay.
        dummyFrontalHit = 0;
        dummySideHit = 0;
        dummyDoubleAttack = 0;

        // The stage-two checkmarks are cleared here too, so a replayed tutorial shows none of them
        // ticked.
        Tutorial2Crossbow.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial2Knives.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial2HolyGrenade.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial2StunGrenade.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial2Jump.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];

        // The fader is deactivated only after the 0.5-second fade-in, and Tutorial1 opens after
        // that.
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        BlackFader.SetActive(false);
        Tutorial1.SetActive(true);
    }

    /// <summary>
    /// Hints show only while the hint button is held: press down shows them and release hides them.
    /// The same holds for the second stage below.
    /// </summary>
    public void OnPressDownHintTutorial1()
    {
        Tutorial1Hints.SetActive(true);
    }

    public void OnPressUpHintTutorial1()
    {
        Tutorial1Hints.SetActive(false);
    }

    public void OnPressDownHintTutorial2()
    {
        Tutorial2WeaponsHints.SetActive(true);
    }

    public void OnPressUpHintTutorial2()
    {
        Tutorial2WeaponsHints.SetActive(false);
    }

    /// <summary>
    /// Passes the training index straight to GenerateTrainingDungeon.
    /// </summary>
    private void SetTrainingDungeon(int trainingDungeonChoosen)
    {
        gameGenerator.GenerateTrainingDungeon(trainingDungeonChoosen);
    }

    /// <summary>
    /// Leaves the first training stage. It starts the lava ambience, closes the stage-one panel and
    /// its hints, and fades to black before SetBlackFaderToGenerateTrainingDungeon sets up stage
    /// two.
    /// </summary>
    public void GoToDungeonTraining2()
    {
        lavaAmbientAudio.Play();
        Tutorial1.SetActive(false);
        Tutorial1Hints.SetActive(false);

        BlackFader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        BlackFader.SetActive(true);
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeOutSine);
        StartCoroutine("SetBlackFaderToGenerateTrainingDungeon");
    }

    /// <summary>
    /// After the fade, it labels the level Training 2 and hands out a fixed kit of 3 knives, 3
    /// bolts, 2 HE and 2 stun grenades. It zeroes the five weapon-use counters, clears the
    /// stage-one checkmarks, regenerates the training dungeon and fades in to the weapons tutorial
    /// panel.
    /// </summary>
    IEnumerator SetBlackFaderToGenerateTrainingDungeon()
    {
        yield return new WaitForSeconds(0.5f);

        if (language == 0)
            CurrentLevelShow.GetComponent<Text>().text = "Training 2";
        if (language == 1)
            CurrentLevelShow.GetComponent<Text>().text = "Treinamento 2";
        if (language == 2)
            CurrentLevelShow.GetComponent<Text>().text = "Entrenamiento 2";

        // These counts are set directly rather than through pack counts, so the loadout points
        // play no part in training.
        numberOfKnives = 3;
        numberOfBolts = 3;
        numberOfGrenadesHE = 2;
        numberOfGrenadesStun = 2;

        tutcrossbowHits = 0;
        tutknivesHits = 0;
        tutholyGrenadesUse = 0;
        tutstunGrenadesUse = 0;
        tutjump = 0;

        Tutorial1FrontalAttacksLeft.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial1SideAttackLeft.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial1DoubleAttackLeft.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];

        // Buttons are redrawn after the kit is assigned so they show the new counts.
        RefreshAllActionButton();
        ResetCooldowns();
        gameGenerator.SetPlayerCanMove(true);
        SetTrainingDungeon(trainingDungeonNumber);
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 0, 0.5f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(0.5f);
        BlackFader.SetActive(false);
        Tutorial2Weapons.SetActive(true);
    }

    /// <summary>
    /// Places one shared tooltip beside boost slot 0 to 3 at a fixed y of 365, 162.5, -59 or -258.
    /// It fills the tooltip with the boost's reward text when the matching hasDungeonDone flag is
    /// set, or otherwise with a hint naming the boss to defeat. Any other boostNumber leaves the
    /// tooltip untouched.
    /// </summary>
    public void MouseHoverBoost(int boostNumber)
    {

        if (boostNumber == 0)
        {
            StartBoostTooltipPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 365);
            StartBoostTooltipPanel.SetActive(true);
            if (hasDungeon1Done == true)
            {
                // The tooltip text lives on its first child, not on the panel itself.
                if(language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 Loadout point";
                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 pontos de Equipamento";
                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 puntos de equipo";
            }
            else
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Defeat Baal to unlock a Starting Boost";
                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota Baal para desbloquear um Booster inicial";
                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota Baal para desbloquear un Booster inicial";
            }
        }
        if (boostNumber == 1)
        {
            StartBoostTooltipPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 162.5f);
            StartBoostTooltipPanel.SetActive(true);
            if (hasDungeon2Done == true)
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 Loadout point\nStarts with +1 HP";
                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 ponto de Equipamento\nComeça com +1 HP";
                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 punto de equipo\nComenza con +1 HP";
            }
            else
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Defeat Malphas to unlock a Starting Boost";
                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota Malphas para desbloquear um Booster inicial";
                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota Malphas para desbloquear un Booster inicial";
            }
        }
        if (boostNumber == 2)
        {
            StartBoostTooltipPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -59);
            StartBoostTooltipPanel.SetActive(true);
            if (hasDungeon3Done == true)
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 Loadout points\nStarts with 1 extra XP";
                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 ponto de Equipamento\nComeça com 1 extra XP";
                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 punto de equipo\nComenza con 1 extra XP";
            }
            else
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Defeat the Devil to unlock a Starting Boost";
                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota o Diablo para desbloquear um Booster inicial";
                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota El Diablo para desbloquear un Booster inicial";
            }
        }
        if (boostNumber == 3)
        {
            StartBoostTooltipPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -258);
            StartBoostTooltipPanel.SetActive(true);
            if (hasDungeon4Done == true)
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Starts with +1 HP\nStarts with 1 extra XP";
                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Começa com +1 HP\nComeça com 1 extra XP";
                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Comenza con +1 HP\nComenza con 1 extra XP";
            }
            else
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Defeat Lilith to unlock a Starting Boost";
                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota a Lilith para desbloquear um Booster inicial";
                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota a Lilith para desbloquear un Booster inicial";
            }
        }
    }

    /// <summary>
    /// Hides the single tooltip, whichever slot opened it.
    /// </summary>
    public void MouseStopHoverBoost()
    {
        StartBoostTooltipPanel.SetActive(false);
    }

    /// <summary>
    /// The three FullScreenChange handlers differ only in which toggle they read. All save under
    /// the same isFullscreen tag before calling SetIsFullScreen, so the last toggle changed sets
    /// the stored value.
    /// </summary>
    public void FullScreenChange1()
    {
        bool isFullscreen = isFullScreenToogler1.GetComponent<Toggle>().isOn;
        ES2.Save(isFullscreen, "main.txt?tag=isFullscreen");
        SetIsFullScreen(isFullscreen);
    }

    public void FullScreenChange2()
    {
        bool isFullscreen = isFullScreenToogler2.GetComponent<Toggle>().isOn;
        ES2.Save(isFullscreen, "main.txt?tag=isFullscreen");
        SetIsFullScreen(isFullscreen);
    }

    public void FullScreenChange3()
    {
        bool isFullscreen = isFullScreenToogler3.GetComponent<Toggle>().isOn;
        ES2.Save(isFullscreen, "main.txt?tag=isFullscreen");
        SetIsFullScreen(isFullscreen);
    }

    /// <summary>
    /// Three sliders share the soundFX tag; the value is saved before SetSoundWithValue applies it,
    /// and the last slider moved wins.
    /// </summary>
    public void SoundFXSlider1Change()
    {
        float currentValueSound = SoundFXSlider1.GetComponent<Slider>().value;
        ES2.Save(currentValueSound, "main.txt?tag=soundFX");
        SetSoundWithValue(currentValueSound);
    }

    public void SoundFXSlider2Change()
    {
        float currentValueSound = SoundFXSlider2.GetComponent<Slider>().value;
        ES2.Save(currentValueSound, "main.txt?tag=soundFX");
        SetSoundWithValue(currentValueSound);
    }
    public void SoundFXSlider3Change()
    {
        float currentValueSound = SoundFXSlider3.GetComponent<Slider>().value;
        ES2.Save(currentValueSound, "main.txt?tag=soundFX");
        SetSoundWithValue(currentValueSound);
    }

    /// <summary>
    /// The ambient sliders follow the same pattern under the ambientFX tag, applied through
    /// SetAmbientWithValue.
    /// </summary>
    public void AmbientFXSlider1Change()
    {
        float currentValueSound = AmbientSoundSlider1.GetComponent<Slider>().value;
        ES2.Save(currentValueSound, "main.txt?tag=ambientFX");
        SetAmbientWithValue(currentValueSound);
    }

    public void AmbientFXSlider2Change()
    {
        float currentValueSound = AmbientSoundSlider2.GetComponent<Slider>().value;
        ES2.Save(currentValueSound, "main.txt?tag=ambientFX");
        SetAmbientWithValue(currentValueSound);
    }

    public void AmbientFXSlider3Change()
    {
        float currentValueSound = AmbientSoundSlider3.GetComponent<Slider>().value;
        ES2.Save(currentValueSound, "main.txt?tag=ambientFX");
        SetAmbientWithValue(currentValueSound);
    }

    /// <summary>
    /// Saves the music slider value under musicFX, then applies it with SetMusicWithValue.
    /// </summary>
    public void MusicFXSlider1Change()
    {
        float currentValueSound = MusicSlider1.GetComponent<Slider>().value;
        ES2.Save(currentValueSound, "main.txt?tag=musicFX");
        SetMusicWithValue(currentValueSound);
    }
}
