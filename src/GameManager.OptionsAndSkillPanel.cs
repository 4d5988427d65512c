/*
 * Runs the option menus, save-and-quit, health hearts, the skill panel and the row of skill status
 * icons for GameManager. Volume settings are stored under ES2 tags in "main.txt".
 * RefreshOptionsControls reads those tags back into the three copies of each control, one per
 * options panel, before any panel opens. Save-and-quit has a fixed order: fade to black, save
 * everything to "game.txt" while hidden, swap to the menu UI, then fade back. The fields shared
 * across calls are iconsShow, where 0 marks a free icon slot, currentSelectedSkill and
 * hasPanelOpen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Reads the second music slider, stores its value under the "musicFX" tag and applies it to
    /// all music tracks. MusicFXSlide3Change writes the same tag, so whichever slider moved last
    /// decides the stored value. The other copies catch up only when RefreshOptionsControls next
    /// runs.
    /// </summary>
    public void MusicFXSlider2Change()
    {
        // Nothing here clamps the slider value; it is saved and applied exactly as the Slider
        // reports it.
        float currentValueSound = MusicSlider2.GetComponent<Slider>().value;

        ES2.Save(currentValueSound, "main.txt?tag=musicFX");
        SetMusicWithValue(currentValueSound);
    }

    /// <summary>
    /// Same as MusicFXSlider2Change but reads the third panel's music slider.
    /// </summary>
    public void MusicFXSlide3Change()
    {
        float currentValueSound = MusicSlider3.GetComponent<Slider>().value;

        ES2.Save(currentValueSound, "main.txt?tag=musicFX");
        SetMusicWithValue(currentValueSound);
    }

    /// <summary>
    /// Changes Unity's fullscreen state only; nothing in this method writes the "isFullscreen" tag
    /// that RefreshOptionsControls reads.
    /// </summary>
    void SetIsFullScreen(bool value)
    {
        Screen.fullScreen = value;
    }

    /// <summary>
    /// Gives every listed sound-effect source one shared volume, plus each element of both
    /// melee-attack arrays. A new effect source gets no volume from the effects setting unless it
    /// is added to this list.
    /// </summary>
    void SetSoundWithValue(float value)
    {
        clickNormalAudio.volume = value;
        clickStartAudio.volume = value;
        clickBackAudio.volume = value;
        jumpAudio.volume = value;
        getEquipmentSkillAudio.volume = value;
        stairsDownAudio.volume = value;
        grenadeThrow.volume = value;
        grenadeExplosion.volume = value;
        grenadeFlash.volume = value;
        fireballThrowAudio.volume = value;
        fireballExplode1Audio.volume = value;
        fireballExplode2Audio.volume = value;
        demonJavelinAudio.volume = value;
        fireFromGroundAudio.volume = value;
        footstep1Audio.volume = value;
        footstep2Audio.volume = value;
        footstep3Audio.volume = value;
        footstep4Audio.volume = value;
        angelShieldUpAudio.volume = value;
        angelShieldDownAudio.volume = value;
        projectileImpact1Audio.volume = value;
        projectileImpact2Audio.volume = value;
        projectileImpact3Audio.volume = value;
        projectileImpact4Audio.volume = value;
        projectileImpact5Audio.volume = value;
        dummyHitAudio.volume = value;
        boltShotAudio.volume = value;
        projectileHitShield1.volume = value;
        projectileHitShield2.volume = value;
        throwKnive1Audio.volume = value;
        throwKnive2Audio.volume = value;
        charge1Audio.volume = value;
        charge2Audio.volume = value;
        bossDeathAudio.volume = value;
        ChestOpenAudio.volume = value;
        HolyLightShieldAudio.volume = value;
        HolyLightEndingAudio.volume = value;


        // The array loops work for any length, including empty arrays, so the number of melee
        // clips can change without editing this method.
        for (int i = 0; i < demonsMeleeAttackAudio.Length; i++)
        {
            demonsMeleeAttackAudio[i].volume = value;
        }

        for (int i = 0; i < playerMeleeAttackAudio.Length; i++)
        {
            playerMeleeAttackAudio[i].volume = value;
        }
    }

    /// <summary>
    /// Only the lava ambient source takes the ambient setting.
    /// </summary>
    void SetAmbientWithValue(float value)
    {
        lavaAmbientAudio.volume = value;
    }

    /// <summary>
    /// All three music tracks get the value whether or not they are playing, so switching between
    /// normal, hard and boss music keeps the chosen volume.
    /// </summary>
    void SetMusicWithValue(float value)
    {
        normalLevelsMusic.volume = value;
        hardLevelsMusic.volume = value;
        bossLevelMusic.volume = value;
    }

    /// <summary>
    /// Opens the in-game options panel and freezes the player. PressBackToGame is the counterpart
    /// that closes the panel and unfreezes the player.
    /// </summary>
    public void PressOptionsButton()
    {

        // Options cannot open once the player's health has reached 0 or below, so the death flow
        // is not interrupted by a pause.
        if (Player1.GetComponent<Character>().healthPoints > 0)
        {
            // Controls are refreshed before the panel becomes visible, so its sliders and toggles
            // show the saved settings rather than whatever they held last time.
            RefreshOptionsControls();

            clickNormalAudio.Play();

            // Training mode has its own options panel. Both panels are refreshed by the same call
            // above, because every control copy is set there.
            if (isTraining)
            {
                OptionsPanelTraining.SetActive(true);
            }
            else
            {
                OptionsPanel.SetActive(true);
            }

            // Movement stays disabled until PressBackToGame or the quit flow changes it.
            gameGenerator.SetPlayerCanMove(false);
        }
    }

    /// <summary>
    /// Closes the end-of-training panel and both options panels, whichever was open, then lets the
    /// player move again. It is safe to call when some of these panels are already inactive.
    /// </summary>
    public void PressBackToGame()
    {
        clickBackAudio.Play();
        EndOfTrainingPanel.SetActive(false);
        OptionsPanel.SetActive(false);
        OptionsPanelTraining.SetActive(false);
        gameGenerator.SetPlayerCanMove(true);
    }

    /// <summary>
    /// Starts the quit: hides the panels, fades a black overlay in over 0.5 s, saves the running
    /// score counters, and hands the rest to the SavingAndQuit coroutine.
    /// </summary>
    public void PressSaveAndQuitToMenu()
    {
        clickBackAudio.Play();


        OptionsPanel.SetActive(false);
        LoadoutPanel.SetActive(false);
        IntroDungeonInfo.SetActive(false);
        // The fader's alpha is reset to 0 before it is shown, so the tween below always starts
        // from transparent even if an earlier fade left it opaque.
        RetryFader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        RetryFader.SetActive(true);

        UnSelectAnyButton();

        // This 0.5 s fade-in matches the coroutine's first wait, so the screen is fully black when
        // the gameplay UI is torn down.
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeInCubic);

        // These four score values go to "main.txt", not the "game.txt" file that SaveGame writes.
        ES2.Save(Player1.GetComponent<Character>().GetCurrentBeingHitScore(), "main.txt?tag=currentBeingHitScore");
        ES2.Save(Player1.GetComponent<Character>().GetCurrentNumberOfMovesScore(), "main.txt?tag=currentNumberOfMovesScore");
        ES2.Save(gameGenerator.GetDungeonTimeCounter(), "main.txt?tag=currentDungeonTime");
        ES2.Save(currentScore, "main.txt?tag=currentScore");

        // The coroutine is started by its name string. Renaming SavingAndQuit would not cause a
        // compile error, but the coroutine would not start.
        StartCoroutine("SavingAndQuit");
    }

    /// <summary>
    /// Timeline: wait 0.5 s for the fade-in, stop ambient and music, save, switch to the menu UI,
    /// fade out over 0.5 s, wait 0.5 s, show the menu buttons and animate the title, and finally
    /// deactivate the fader.
    /// </summary>
    IEnumerator SavingAndQuit()
    {
        yield return new WaitForSeconds(0.5f);

        lavaAmbientAudio.Stop();

        normalLevelsMusic.Stop();
        hardLevelsMusic.Stop();
        bossLevelMusic.Stop();

        // Saving happens after the fade, while the player object and grid still exist; SaveGame
        // needs both to record the player's cell.
        SaveGame();

        SkillsPanel.SetActive(false);
        BlackFader.SetActive(false);

        UnSelectAnyButton();

        GameplayUIHolder.SetActive(false);
        CurrentLevelShow.SetActive(false);
        ButtonPause.SetActive(false);

        backgroundImage.SetActive(true);
        CompanyName.SetActive(true);

        // The fade-out starts while the menu background is already active, so the menu is revealed
        // beneath the overlay as it clears.
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 0, 0.5f).setEase(LeanTweenType.easeInCubic);

        yield return new WaitForSeconds(0.5f);

        ButtonNewGame.SetActive(true);
        ButtonContinue.SetActive(true);
        ButtonTutorial.SetActive(true);
        ButtonOptionsMenu.SetActive(true);
        ButtonExit.SetActive(true);
        FadeMainButtonsIn();

        // The title is placed at y 1115 before activation, then moved to y 770 over 2 s, so it
        // slides in from above instead of appearing where it was left.
        GameNameHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1115);
        GameNameHolder.SetActive(true);
        LeanTween.move(GameNameHolder.GetComponent<RectTransform>(), new Vector3(0, 770, 0), 2f);

        // By this point the 0.5 s wait has let the fade-out finish. Deactivating the fader then
        // stops it covering the menu buttons.
        RetryFader.SetActive(false);
    }

    /// <summary>
    /// Writes the full run state. The "hasSavedGame" flag goes to "main.txt"; cooldowns, consumable
    /// counts, skill flags, health, XP, level, chosen dungeon and skill-panel state go to
    /// "game.txt". Level layout and NPCs are saved through gameGenerator. It also enables the
    /// Continue button.
    /// </summary>
    void SaveGame()
    {
        ES2.Save(true, "main.txt?tag=hasSavedGame");

        ButtonContinue.GetComponent<Button>().interactable = true;
        // 240/255 is about 0.94 on each channel: a light grey label for the Continue button once
        // it becomes clickable.
        ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(240f / 255f, 240f / 255f, 240f / 255f, 1);

        ES2.Save(magicShieldCooldown, "game.txt?tag=magicShieldCooldown");
        ES2.Save(jumpCooldown, "game.txt?tag=jumpCooldown");
        ES2.Save(numberOfKnives, "game.txt?tag=numberOfKnives");
        ES2.Save(numberOfBolts, "game.txt?tag=numberOfBolts");
        ES2.Save(numberOfGrenadesHE, "game.txt?tag=numberOfGrenadesHE");
        ES2.Save(numberOfGrenadesStun, "game.txt?tag=numberOfGrenadesStun");

        ES2.Save(hasChargeAttack, "game.txt?tag=hasChargeAttack");
        ES2.Save(hasKniveTraining, "game.txt?tag=hasKniveTraining");
        ES2.Save(hasSmashingJump, "game.txt?tag=hasSmashingJump");
        ES2.Save(hasLongJump, "game.txt?tag=hasLongJump");
        ES2.Save(hasUnstoppableBolt, "game.txt?tag=hasUnstoppableBolt");
        ES2.Save(hasShield, "game.txt?tag=hasShield");
        ES2.Save(hasEndurance, "game.txt?tag=hasEndurance");
        ES2.Save(hasDemonSlayer, "game.txt?tag=hasDemonSlayer");
        ES2.Save(hasHolyShield, "game.txt?tag=hasHolyShield");
        ES2.Save(hasDemonKiller, "game.txt?tag=hasDemonKiller");
        ES2.Save(hasAngelsWings, "game.txt?tag=hasAngelsWings");
        ES2.Save(hasJumpKill, "game.txt?tag=hasJumpKill");
        ES2.Save(hasAngelShield, "game.txt?tag=hasAngelShield");


        ES2.Save(Player1.GetComponent<Character>().healthPoints, "game.txt?tag=PlayerHealth");
        ES2.Save(Player1.GetComponent<Character>().maxHealthPoints, "game.txt?tag=PlayerMaxHealth");
        ES2.Save(currentExperiencePoints, "game.txt?tag=PlayerXP");
        ES2.Save(currentDungeonLevel, "game.txt?tag=currentLevel");

        ES2.Save(dungeonChoosen, "game.txt?tag=dungeonChoosen");

        // Records whether the skill panel was open, so that state can be restored from "game.txt".
        if (SkillsPanel.activeSelf)
        {
            ES2.Save(true, "game.txt?tag=isSkillPanelOpen");
        }
        else
        {
            ES2.Save(false, "game.txt?tag=isSkillPanelOpen");
        }

        // The level is saved before the player position line below, and NPCs after it.
        gameGenerator.SaveGameLevel();

        // The position is stored as the cell's numberInGrid, not as the index itself. The grid
        // entry at currentPositionCell must exist and must carry a WalkableNodeCell component, or
        // this line throws.
        ES2.Save(gameGenerator.GetGrid()[Player1.GetComponent<Character>().currentPositionCell].GetComponent<WalkableNodeCell>().numberInGrid, "game.txt?tag=PlayerPosition");

        gameGenerator.SaveNPC();

        ButtonContinue.GetComponent<Button>().interactable = true;
        ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(240f / 255f, 240f / 255f, 240f / 255f, 1);
    }

    /// <summary>
    /// Updates the hero sprite and the heart row from the player's current and maximum health.
    /// </summary>
    public void UpdatePlayerHealth()
    {
        int currentHeath = Player1.GetComponent<Character>().healthPoints;
        // Sprite choice: 1 HP uses heroSprites[2] and 2 HP uses heroSprites[1]. Any other value,
        // including 0 and anything above 2, uses heroSprites[0].
        if (currentHeath == 1)
        {
            Player1.GetComponent<Character>().characterMainSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().heroSprites[2];
        }
        else if (currentHeath == 2)
        {
            Player1.GetComponent<Character>().characterMainSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().heroSprites[1];
        }
        else
        {
            Player1.GetComponent<Character>().characterMainSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().heroSprites[0];
        }

        // Hearts below current health get the first heart sprite and hearts below maximum health
        // get the second; the rest are hidden. Example: health 3, max 5, eight hearts gives 0–2
        // first sprite, 3–4 second sprite, 5–7 hidden. A maximum above the array length shows only
        // as many hearts as the array holds.
        for (int j = 0; j < playerHealthHearts.Length; j++)
        {
            if (j < Player1.GetComponent<Character>().healthPoints)
            {
                playerHealthHearts[j].SetActive(true);
                playerHealthHearts[j].GetComponent<Image>().sprite = spritesHearts[0];
            }

            else if (j < Player1.GetComponent<Character>().maxHealthPoints)
            {
                playerHealthHearts[j].SetActive(true);
                playerHealthHearts[j].GetComponent<Image>().sprite = spritesHearts[1];
            }

            else
            {
                playerHealthHearts[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same heart scheme as the player, but this boss's maximum is fixed at 10. Example:
    /// currentHealth 4 gives children 0–3 the first sprite, 4–9 the second, and hides any child
    /// from index 10. The holder is activated on every call.
    /// </summary>
    public void SetBoss1Health(int currentHealth)
    {
        Boss1HealthHolder.SetActive(true);

        for (int j = 0; j < Boss1HealthHolder.transform.childCount; j++)
        {
            if (j < currentHealth)
            {
                Boss1HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss1HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[0];
            }
            else if (j < 10)
            {
                Boss1HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss1HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[1];
            }
            else
            {
                Boss1HealthHolder.transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Second boss: the same scheme with a fixed maximum of 14 hearts; children from index 14 are
    /// hidden.
    /// </summary>
    public void SetBoss2Health(int currentHealth)
    {
        Boss2HealthHolder.SetActive(true);

        for (int j = 0; j < Boss2HealthHolder.transform.childCount; j++)
        {
            if (j < currentHealth)
            {
                Boss2HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss2HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[0];
            }
            else if (j < 14)
            {
                Boss2HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss2HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[1];
            }
            else
            {
                Boss2HealthHolder.transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Third boss: the same scheme with a fixed maximum of 20 hearts.
    /// </summary>
    public void SetBoss3Health(int currentHealth)
    {
        Boss3HealthHolder.SetActive(true);

        for (int j = 0; j < Boss3HealthHolder.transform.childCount; j++)
        {
            if (j < currentHealth)
            {
                Boss3HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss3HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[0];
            }
            else if (j < 20)
            {
                Boss3HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss3HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[1];
            }
            else
            {
                Boss3HealthHolder.transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fourth boss: the same scheme with a fixed maximum of 14, matching the second boss.
    /// </summary>
    public void SetBoss4Health(int currentHealth)
    {
        Boss4HealthHolder.SetActive(true);

        for (int j = 0; j < Boss4HealthHolder.transform.childCount; j++)
        {
            if (j < currentHealth)
            {
                Boss4HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss4HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[0];
            }
            else if (j < 14)
            {
                Boss4HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss4HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[1];
            }
            else
            {
                Boss4HealthHolder.transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the main menu's options panel with its controls refreshed from the saved settings, as
    /// PressOptionsButton does for the in-game panels.
    /// </summary>
    public void PressSettings()
    {
        RefreshOptionsControls();
        clickNormalAudio.Play();
        OptionsGameMenu.SetActive(true);
    }

    /// <summary>
    /// Loads the fullscreen flag and the three volume values from "main.txt" and pushes each into
    /// all three copies of its control, so the main-menu, in-game and training panels always agree.
    /// </summary>
    void RefreshOptionsControls()
    {
        bool isFullScreenCurrentValue = ES2.Load<bool>("main.txt?tag=isFullscreen");
        float soundFXCurrentValue = ES2.Load<float>("main.txt?tag=soundFX");
        float ambientFXCurrentValue = ES2.Load<float>("main.txt?tag=ambientFX");
        float musicFXCurrentValue = ES2.Load<float>("main.txt?tag=musicFX");

        isFullScreenToogler1.GetComponent<Toggle>().isOn = isFullScreenCurrentValue;
        isFullScreenToogler2.GetComponent<Toggle>().isOn = isFullScreenCurrentValue;
        isFullScreenToogler3.GetComponent<Toggle>().isOn = isFullScreenCurrentValue;

        SoundFXSlider1.GetComponent<Slider>().value = soundFXCurrentValue;
        SoundFXSlider2.GetComponent<Slider>().value = soundFXCurrentValue;
        SoundFXSlider3.GetComponent<Slider>().value = soundFXCurrentValue;

        AmbientSoundSlider1.GetComponent<Slider>().value = ambientFXCurrentValue;
        AmbientSoundSlider2.GetComponent<Slider>().value = ambientFXCurrentValue;
        AmbientSoundSlider3.GetComponent<Slider>().value = ambientFXCurrentValue;

        MusicSlider1.GetComponent<Slider>().value = musicFXCurrentValue;
        MusicSlider2.GetComponent<Slider>().value = musicFXCurrentValue;
        MusicSlider3.GetComponent<Slider>().value = musicFXCurrentValue;
    }

    /// <summary>
    /// Toggles the skill panel and keeps hasPanelOpen in step with its visibility. Unlike the other
    /// buttons here, it plays no click sound.
    /// </summary>
    public void PressSKills()
    {
        if (SkillsPanel.activeSelf)
        {
            SkillsPanel.SetActive(false);
            hasPanelOpen = false;
        }
        else
        {
            SkillsPanel.SetActive(true);
            hasPanelOpen = true;
        }
    }

    /// <summary>
    /// Switches the skill panel between tabs 0, 1 and 2. First it hides every learn button and
    /// clears every list highlight, so no selection carries over between tabs.
    /// </summary>
    public void PressButtonTypeOfSkill(int numberOfTypeSkill)
    {
        clickNormalAudio.Play();

        for (int i = 0; i < buttonLearnSkills.Length; i++)
        {
            buttonLearnSkills[i].SetActive(false);
        }

        for (int i = 0; i < skillListButtons.Length; i++)
        {
            skillListButtons[i].GetComponent<Image>().color = new Color(1, 1, 1);
        }

        // The three checks are separate ifs, but their values are exclusive. Any other number
        // still runs the clearing loops above while leaving the panels and tab colours as they
        // were.
        if (numberOfTypeSkill == 0)
        {
            RechargePanel.SetActive(true);
            BasicPanel.SetActive(false);
            BasicScrollPanel.SetActive(false);
            SpecialPanel.SetActive(false);

            // This brown tint marks the active tab; the other two tab buttons are reset to white.
            buttonRecharge.GetComponent<Image>().color = new Color(0.6901961f, 0.4784314f, 0.3803922f);
            buttonBasic.GetComponent<Image>().color = new Color(1, 1, 1);
            buttonSpecial.GetComponent<Image>().color = new Color(1, 1, 1);

        }
        if (numberOfTypeSkill == 1)
        {
            RechargePanel.SetActive(false);
            // Only the basic tab has a scroll panel, which is shown and hidden with it.
            BasicPanel.SetActive(true);
            BasicScrollPanel.SetActive(true);
            SpecialPanel.SetActive(false);

            buttonRecharge.GetComponent<Image>().color = new Color(1, 1, 1);
            buttonBasic.GetComponent<Image>().color = new Color(0.6901961f, 0.4784314f, 0.3803922f);
            buttonSpecial.GetComponent<Image>().color = new Color(1, 1, 1);

        }
        if (numberOfTypeSkill == 2)
        {
            RechargePanel.SetActive(false);
            BasicPanel.SetActive(false);
            BasicScrollPanel.SetActive(false);
            SpecialPanel.SetActive(true);

            buttonRecharge.GetComponent<Image>().color = new Color(1, 1, 1);
            buttonBasic.GetComponent<Image>().color = new Color(1, 1, 1);
            buttonSpecial.GetComponent<Image>().color = new Color(0.6901961f, 0.4784314f, 0.3803922f);

        }
    }

    /// <summary>
    /// Selecting a skill shows only that skill's learn button, then hides it again if the skill is
    /// already owned. Finally it highlights the entry and records currentSelectedSkill. skillNumber
    /// must be a valid index into both buttonLearnSkills and skillListButtons, or the final
    /// indexing throws.
    /// </summary>
    public void SelectSkill(int skillNumber)
    {
        clickNormalAudio.Play();

        // This loop leaves at most one learn button active, the one matching skillNumber. The
        // checks below may then turn that one off too.
        for (int i = 0; i < buttonLearnSkills.Length; i++)
        {
            if (skillNumber == i)
            {
                buttonLearnSkills[i].SetActive(true);
            }
            else
            {
                buttonLearnSkills[i].SetActive(false);
            }
        }

        // Skill 5 stays learnable until maximum health reaches 10. Skills 6 to 18 map one-to-one
        // onto the owned flags checked below. Numbers with no check here always leave their learn
        // button visible.
        if (skillNumber == 5)
        {
            if (Player1.GetComponent<Character>().maxHealthPoints >= 10)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }

        if (skillNumber == 6)
        {
            // Example: skillNumber 6 with hasChargeAttack true. The loop above activates
            // buttonLearnSkills[6], and this line turns it off, so the entry is highlighted but
            // cannot be learned again.
            if (hasChargeAttack)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }
        if (skillNumber == 7)
        {
            if (hasKniveTraining)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }
        if (skillNumber == 8)
        {
            if (hasLongJump)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }
        if (skillNumber == 9)
        {
            if (hasSmashingJump)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }
        if (skillNumber == 10)
        {
            if (hasUnstoppableBolt)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }
        if (skillNumber == 11)
        {
            if (hasShield)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }
        if (skillNumber == 12)
        {
            if (hasEndurance)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }

        if (skillNumber == 13)
        {
            if (hasDemonSlayer)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }
        if (skillNumber == 14)
        {
            if (hasHolyShield)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }
        if (skillNumber == 15)
        {
            if (hasDemonKiller)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }

        if (skillNumber == 16)
        {
            if (hasAngelsWings)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }
        if (skillNumber == 17)
        {
            if (hasJumpKill)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }

        if (skillNumber == 18)
        {
            if (hasAngelShield)
            {
                buttonLearnSkills[skillNumber].SetActive(false);
            }
        }

        // All list entries are reset to white before the chosen one gets the pink tint, so only
        // one entry is highlighted at a time.
        for (int j = 0; j < skillListButtons.Length; j++)
        {
            skillListButtons[j].GetComponent<Image>().color = new Color(1, 1, 1);
        }

        // The chosen index is kept in a shared field that outlives this call.
        currentSelectedSkill = skillNumber;
        skillListButtons[skillNumber].GetComponent<Image>().color = new Color(0.6705883f, 0.5215687f, 0.5215687f);
    }

    /// <summary>
    /// Places a status icon in the first free slot of iconsShow, where 0 means free, unless that
    /// icon number is already in a slot. Each icon therefore takes at most one slot, and nothing
    /// happens when no slot is free. Passing 0 does nothing, because ContainsValue finds 0 whenever
    /// a slot is free.
    /// </summary>
    public void SetNewIconShow(int iconNumber)
    {
        if (!ContainsValue(iconsShow, iconNumber))
        {
            for (int i = 0; i < iconsShow.Length; i++)
            {
                // The loop stops at the first free slot via the return below, so icons fill slots
                // left to right in the order they are first requested.
                if (iconsShow[i] == 0)
                {
                    // The slot is claimed before the switch. A number outside 1–7 still takes a
                    // slot but moves no icon.
                    iconsShow[i] = iconNumber;

                    switch (iconNumber)
                    {
                        // Slot positions follow x = -320 + 80 × slot at y 148. Example: slot 3
                        // gives -320 + 240 = -80. Only slots 0 to 5 have a position here.
                        case 1:
                            {
                                // Case 1 only moves its object and does not change whether it is
                                // active. Cases 2 to 7 also activate their icon.
                                if (i == 0)
                                {
                                    MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                                }

                                if (i == 1)
                                {
                                    MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                                }

                                if (i == 2)
                                {
                                    MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                                }

                                if (i == 3)
                                {
                                    MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                                }

                                if (i == 4)
                                {
                                    MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                                }
                                if (i == 5)
                                {
                                    MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                                }
                                break;
                            }

                        case 2:
                            {
                                ChargeIconShow.SetActive(true);

                                if (i == 0)
                                {
                                    ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                                }

                                if (i == 1)
                                {
                                    ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                                }

                                if (i == 2)
                                {
                                    ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                                }

                                if (i == 3)
                                {
                                    ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                                }

                                if (i == 4)
                                {
                                    ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                                }
                                if (i == 5)
                                {
                                    ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                                }
                                break;
                            }
                        case 3:
                            {
                                StunOnLandIconShow.SetActive(true);

                                if (i == 0)
                                {
                                    StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                                }

                                if (i == 1)
                                {
                                    StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                                }

                                if (i == 2)
                                {
                                    StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                                }

                                if (i == 3)
                                {
                                    StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                                }

                                if (i == 4)
                                {
                                    StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                                }
                                if (i == 5)
                                {
                                    StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                                }
                                break;
                            }
                        case 4:
                            {
                                LifeStealIconShow.SetActive(true);

                                if (i == 0)
                                {
                                    LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                                }

                                if (i == 1)
                                {
                                    LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                                }

                                if (i == 2)
                                {
                                    LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                                }

                                if (i == 3)
                                {
                                    LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                                }

                                if (i == 4)
                                {
                                    LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                                }
                                if (i == 5)
                                {
                                    LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                                }
                                break;
                            }
                        case 5:
                            {
                                ArcAttackIconShow.SetActive(true);

                                if (i == 0)
                                {
                                    ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                                }

                                if (i == 1)
                                {
                                    ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                                }

                                if (i == 2)
                                {
                                    ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                                }

                                if (i == 3)
                                {
                                    ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                                }

                                if (i == 4)
                                {
                                    ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                                }
                                if (i == 5)
                                {
                                    ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                                }
                                break;
                            }
                        case 6:
                            {
                                JumpKillerIconShow.SetActive(true);

                                if (i == 0)
                                {
                                    JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                                }

                                if (i == 1)
                                {
                                    JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                                }

                                if (i == 2)
                                {
                                    JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                                }

                                if (i == 3)
                                {
                                    JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                                }

                                if (i == 4)
                                {
                                    JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                                }
                                if (i == 5)
                                {
                                    JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                                }
                                break;
                            }
                        case 7:
                            {
                                UnstoppableBoltIconShow.SetActive(true);

                                if (i == 0)
                                {
                                    UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                                }

                                if (i == 1)
                                {
                                    UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                                }

                                if (i == 2)
                                {
                                    UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                                }

                                if (i == 3)
                                {
                                    UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                                }

                                if (i == 4)
                                {
                                    UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                                }
                                if (i == 5)
                                {
                                    UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                                }
                                break;
                            }
                    }

                    // Returning here is what stops one icon from filling every remaining free
                    // slot.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Linear scan for value in lista. It returns false for an empty array and true on the first
    /// match.
    /// </summary>
    bool ContainsValue(int[] lista, int value)
    {
        for (int i = 0; i < lista.Length; i++)
        {
            if (lista[i] == value)
            {
                return true;
            }
        }
        return false;
    }
}
