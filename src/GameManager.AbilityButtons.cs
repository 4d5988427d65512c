/*
 * Runs the end-of-dungeon sequence, the return to the main menu and the in-level ability bar for
 * GameManager. SetEnding records the cleared dungeon through ES2 and starts the Ending coroutine,
 * which fills and shows the win panel. ContinueAfterWin fades to black, and
 * SetEndingBackToCampaignMenu rebuilds the main menu behind the fader. Each Press method toggles
 * one ability through the shared hasAbilitySelected and abilityNumberSelected fields and asks
 * gameGenerator to mark target points; the matching SetUse method spends the ability and clears
 * the marking. RefreshCooldowns counts the jump and shield cooldowns down one step per call, and
 * SetPlayerMessage shows floating text drawn from a fixed pool of objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Records the chosen dungeon (0 to 3) as cleared, then plays the exit animation. Each branch
    /// sets its done flag, persists it and a false hasSavedGame in ES2's main.txt, and disables the
    /// Continue button. The button's label is drawn at alpha 128 of 255 so it looks greyed out. A
    /// dungeonChoosen outside 0 to 3 saves nothing, but the animation and win panel still run.
    /// </summary>
    public void SetEnding()
    {
        if(dungeonChoosen == 0)
        {
            hasDungeon1Done = true;
            ES2.Save(true, "main.txt?tag=hasDungeon1Done");
            ES2.Save(false, "main.txt?tag=hasSavedGame");

            ButtonContinue.GetComponent<Button>().interactable = false;
            ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color32(240, 240, 240, 128);
        }

        if(dungeonChoosen == 1)
        {
            hasDungeon2Done = true;
            ES2.Save(true, "main.txt?tag=hasDungeon2Done");
            ES2.Save(false, "main.txt?tag=hasSavedGame");

            ButtonContinue.GetComponent<Button>().interactable = false;
            ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color32(240, 240, 240, 128);
        }

        if(dungeonChoosen == 2)
        {
            hasDungeon3Done = true;
            ES2.Save(true, "main.txt?tag=hasDungeon3Done");
            ES2.Save(false, "main.txt?tag=hasSavedGame");

            ButtonContinue.GetComponent<Button>().interactable = false;
            ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color32(240, 240, 240, 128);
        }

        if(dungeonChoosen == 3)
        {
            hasDungeon4Done = true;
            ES2.Save(true, "main.txt?tag=hasDungeon4Done");
            ES2.Save(false, "main.txt?tag=hasSavedGame");

            ButtonContinue.GetComponent<Button>().interactable = false;
            ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color32(240, 240, 240, 128);
        }

        // The shadow is hidden before the tween lifts the character to y 520 over 8 seconds,
        // keeping x and z. The coroutine is started by name, so only the string overload of
        // StopCoroutine can stop it.
        Player1.GetComponent<Character>().characterShadowSprite.SetActive(false);
        LeanTween.move(Player1, new Vector3(Player1.transform.position.x, 520, Player1.transform.position.z), 8);
        StartCoroutine("Ending");
    }


    /// <summary>
    /// Fills the win panel after a 3 second delay, while the 8 second lift from SetEnding is still
    /// running. Child 1 of WinPanel holds the title and child 0 the message. Language 0, 1 and 2
    /// select the English, Portuguese and Spanish texts. Any other language or dungeon value leaves
    /// the panel's earlier text in place, but the panel is still shown.
    /// </summary>
    IEnumerator Ending()
    {
        yield return new WaitForSeconds(3);

        if(dungeonChoosen == 0)
        {
            if(language == 0)
            {
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R Y";
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Baal is dead, you returned home as a hero.";
            }

            if(language == 1)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Baal está morto, você voltou para casa como um herói.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I T Ó R I A";
            }
            
            if(language == 2)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Baal está muerto, regresaste a casa como un héroe.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R I A";
            }

        }

        if(dungeonChoosen == 1)
        {
            if(language == 0)
            {
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R Y";
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Malphas is dead, you returned home as a hero.";
            }

            if(language == 1)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Malphas está morto, você voltou para casa como um herói.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I T Ó R I A";
            }
            
            if(language == 2)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Malphas está muerto, regresaste a casa como un héroe.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R I A";
            }
        }

        if(dungeonChoosen == 2)
        {
            if(language == 0)
            {
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R Y";
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "The Devil is dead, you returned home as a hero.";
            }

            if(language == 1)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "O Diablo está morto, você voltou para casa como um herói.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I T Ó R I A";
            }
            
            if(language == 2)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "El Diablo está muerto, regresaste a casa como un héroe.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R I A";
            }
        }

        if(dungeonChoosen == 3)
        {
            if(language == 0)
            {
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R Y";
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Nilith is dead, you returned home as a hero.";
            }

            if(language == 1)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Nilith está morta, você voltou para casa como um herói.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I T Ó R I A";
            }
            
            if(language == 2)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Nilith está muerta, regresaste a casa como un héroe.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R I A";
            }
        }

        WinPanel.SetActive(true);
    }

    

    /// <summary>
    /// Leaves the win screen for the main menu. It hides every tutorial, options and result panel
    /// first, then fades RetryFader from transparent black to opaque over 0.5 seconds.
    /// SetEndingBackToCampaignMenu waits the same 0.5 seconds, so the scene swap happens under a
    /// black screen.
    /// </summary>
    public void ContinueAfterWin()
    {
        isTraining = false;
        clickNormalAudio.Play();

        Tutorial1.SetActive(false);
        Tutorial2Weapons.SetActive(false);
        Tutorial1Hints.SetActive(false);
        Tutorial2WeaponsHints.SetActive(false);

        OptionsPanel.SetActive(false);
        OptionsPanelTraining.SetActive(false);

        EndOfTrainingPanel.SetActive(false);
        WinPanel.SetActive(false);
        LosePanel.SetActive(false);

        // Alpha is set to 0 before activation so the fade always starts from transparent, whatever
        // alpha the fader was last left at.
        RetryFader.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
        RetryFader.SetActive(true);

        UnSelectAnyButton();

        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        StartCoroutine("SetEndingBackToCampaignMenu");
    }

    /// <summary>
    /// Works in two half-second stages matched to the fader tweens. Once the fade-in has finished,
    /// it stops all music and the lava ambience, resets NPCs through gameGenerator and swaps the
    /// gameplay UI for the menu background. It then fades the fader out, and only after that shows
    /// the menu buttons and the title.
    /// </summary>
    IEnumerator SetEndingBackToCampaignMenu()
    {
        yield return new WaitForSeconds(0.5f);

        LoseImageDeath.SetActive(false);

        lavaAmbientAudio.Stop();
        
        normalLevelsMusic.Stop();
        hardLevelsMusic.Stop();
        bossLevelMusic.Stop();

        gameGenerator.ResetAllNPC();

        UnSelectAnyButton();

        GameplayUIHolder.SetActive(false);
        CurrentLevelShow.SetActive(false);

        ButtonPause.SetActive(false);
        backgroundImage.SetActive(true);
        CompanyName.SetActive(true);

        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 0, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        yield return new WaitForSeconds(0.5f);

        ButtonNewGame.SetActive(true);
        // SetActive does not touch the Button's interactable flag or the label colour set in
        // SetEnding.
        ButtonContinue.SetActive(true);
        ButtonTutorial.SetActive(true);
        ButtonOptionsMenu.SetActive(true);
        ButtonExit.SetActive(true);

        FadeMainButtonsIn();

        // The title is placed above its resting spot at y 1115 and slid down to y 770 over 2
        // seconds. Resetting the start position each time lets the drop replay on every return.
        GameNameHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1115);
        GameNameHolder.SetActive(true);
        LeanTween.move(GameNameHolder.GetComponent<RectTransform>(), new Vector3(0, 770, 0), 2f);

        // Deactivated only after its fade-out has finished, so the fader no longer sits over the
        // menu.
        RetryFader.SetActive(false);
    }

    /// <summary>
    /// Shows the hint panel for one of four skill numbers (6, 9, 15, 17); any other number does
    /// nothing. Nothing here hides the other hints, so more than one can be open at once.
    /// </summary>
    public void MouseHoverSkill(int skillNumber)
    {
        if(skillNumber == 6)
        {
            HintsForCharge.SetActive(true);
        }

        if(skillNumber == 9)
        {
            HintsForSmashing.SetActive(true);
        }

        if(skillNumber == 15)
        {
            HintsForDemonKiller.SetActive(true);
        }

        if(skillNumber == 17)
        {
            HintsForJumpKiller.SetActive(true);
        }
    }
    /// <summary>
    /// Hides all four hints whichever one was shown, so it needs no skill number.
    /// </summary>
    public void MouseStopHoverSkill()
    {
        HintsForCharge.SetActive(false);
        HintsForSmashing.SetActive(false);
        HintsForDemonKiller.SetActive(false);
        HintsForJumpKiller.SetActive(false);
    }

    /// <summary>
    /// Moves the shared highlight frame onto one ability button and fades it in over 0.2 seconds.
    /// The indexes are 0 jump, 1 explosive grenade, 2 knives, 3 crossbow and 4 stun grenade, each
    /// one below the matching abilityNumberSelected value (1 to 5). An index outside 0 to 4 leaves
    /// the frame where it last was.
    /// </summary>
    void ButtonSelectedOn(int buttonNumber)
    {
        // A pending unselect's fade-out and deactivation would hide this selection.
        StopCoroutine("SetInactiveButtonSelection");
        // Cancelling kills an unfinished fade-out from UnSelectAnyButton so two alpha tweens don't
        // run on the frame at once. The frame then restarts from alpha 0.
        LeanTween.cancel(ButtonSelected);
        ButtonSelected.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        ButtonSelected.SetActive(true);

        if(buttonNumber == 0)
        {
            // anchoredPosition is relative to each element's own anchors. Copying it therefore
            // lines the frame up with a button only when both share the same parent and anchor
            // setup.
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonJump.GetComponent<RectTransform>().anchoredPosition;
        }
        if(buttonNumber == 1)
        {
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonExplosiveGrenade.GetComponent<RectTransform>().anchoredPosition;
        }
        if(buttonNumber == 2)
        {
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonKnives.GetComponent<RectTransform>().anchoredPosition;
        }
        if(buttonNumber == 3)
        {
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonCrossbow.GetComponent<RectTransform>().anchoredPosition;
        }
        if(buttonNumber == 4)
        {
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonStunGrenade.GetComponent<RectTransform>().anchoredPosition;
        }

        LeanTween.alpha(ButtonSelected.GetComponent<RectTransform>(), 1f, 0.2f);
    }

    /// <summary>
    /// Fades the highlight out over 0.2 seconds and hides it when the fade ends. Starting the
    /// coroutine by name is what lets the StopCoroutine call in ButtonSelectedOn stop it when a new
    /// selection arrives within those 0.2 seconds.
    /// </summary>
    void UnSelectAnyButton()
    {
        LeanTween.alpha(ButtonSelected.GetComponent<RectTransform>(), 0f, 0.2f);
        StartCoroutine("SetInactiveButtonSelection");
    }

    /// <summary>
    /// Waits the same 0.2 seconds as the fade, so the frame is deactivated only once it is
    /// invisible.
    /// </summary>
    IEnumerator SetInactiveButtonSelection()
    {
        yield return new WaitForSeconds(0.2f);
        ButtonSelected.SetActive(false);
    }

    /// <summary>
    /// Toggles jump targeting. Pressing while jump (ability 1) is selected cancels it. Otherwise
    /// any other selected ability is cleared first, and jump is selected only when its cooldown is
    /// 0 or less. Jump marks its selection with child 3, because its children 1 and 2 are the
    /// cooldown fill and counter.
    /// </summary>
    public void PressJump()
    {
        if(hasAbilitySelected == true && abilityNumberSelected == 1)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();
            ButtonJump.transform.GetChild(3).gameObject.SetActive(false);
            clickBackAudio.Play();
            gameGenerator.SetPossiblePointsAbilityOff();
        }
        else
        {
            // ResetAllButtons clears the previous ability's state, marker and target points; it
            // does not touch the highlight frame.
            if(hasAbilitySelected == true)
            {
                ResetAllButtons();
            }

            if(jumpCooldown <= 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 1;

                ButtonSelectedOn(0);
                ButtonJump.transform.GetChild(3).gameObject.SetActive(true);

                // Range starts at 2; long jump raises it to 3 and angel's wings to 4. Wings are
                // checked last, so with both upgrades the range is 4.
                jumpRange = 2;
                if(hasLongJump == true)
                {
                    jumpRange = 3;
                }
                if(hasAngelsWings == true)
                {
                    jumpRange = 4;
                }

                clickNormalAudio.Play();

                gameGenerator.SetPossiblePointsOfJump(jumpRange);
            }
        }
    }

    /// <summary>
    /// Spends the jump: clears the selection and starts a cooldown of 5, or 4 with endurance.
    /// isFirstTimeJump makes the next RefreshCooldowns call skip its decrement. With a cooldown of
    /// 5, the counter still reads 5 after the first call, then 4, 3, 2 and 1, and the overlay is
    /// hidden on the sixth call.
    /// </summary>
    public void SetUseJump()
    {
        UnSelectAnyButton();
        float maxJumpCooldown = 0f;
        
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        if(hasEndurance == true)
        {
            jumpCooldown = 4;
            maxJumpCooldown = 4;
        }
        else
        {
            jumpCooldown = 5;
            maxJumpCooldown = 5;
        }
        isFirstTimeJump = true;
        ButtonJump.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonJump.transform.GetChild(3).gameObject.SetActive(false);
        ButtonJump.transform.GetChild(1).gameObject.SetActive(true);
        // maxJumpCooldown is a float, so the fill is a float ratio. Right after use it is 5/5 = 1,
        // a full overlay.
        ButtonJump.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = jumpCooldown / maxJumpCooldown;
        ButtonJump.transform.GetChild(2).gameObject.SetActive(true);
        ButtonJump.transform.GetChild(2).gameObject.GetComponent<Text>().text = "" + jumpCooldown;
        gameGenerator.SetPossiblePointsAbilityOff();
    }

    /// <summary>
    /// Toggles explosive grenade targeting as ability 2, with the same cancel, clear and select
    /// steps as PressJump. It can be selected only while numberOfGrenadesHE is above 0, and it
    /// marks targets at range 4. Its selection marker is child 2.
    /// </summary>
    public void PressHolyGrenade()
    {
        if(hasAbilitySelected == true && abilityNumberSelected == 2)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();
            ButtonExplosiveGrenade.transform.GetChild(2).gameObject.SetActive(false);
            clickBackAudio.Play();
            gameGenerator.SetPossiblePointsAbilityOff();
        }
        else
        {
            if(hasAbilitySelected == true)
            {
                ResetAllButtons();
            }

            if(numberOfGrenadesHE > 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 2;

                ButtonSelectedOn(1);
                ButtonExplosiveGrenade.transform.GetChild(2).gameObject.SetActive(true);

                clickNormalAudio.Play();

                gameGenerator.SetPossiblePointsOfHE(4);
            }
        }
    }

    /// <summary>
    /// Spends one explosive grenade and clears the selection, target points and marker. It then
    /// rewrites the counters on all consumable buttons through RefreshAllActionButton.
    /// </summary>
    public void SetUseHE()
    {
        UnSelectAnyButton();
        numberOfGrenadesHE--;
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        ButtonExplosiveGrenade.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonExplosiveGrenade.transform.GetChild(2).gameObject.SetActive(false);
        gameGenerator.SetPossiblePointsAbilityOff();
        RefreshAllActionButton();
    }


    /// <summary>
    /// Knives are ability 3, selectable while numberOfKnives is above 0. Knife training raises the
    /// throw range from 2 to 3. The range is recomputed on each selection, so an upgrade applies
    /// the next time knives are chosen.
    /// </summary>
    public void PressKnives()
    {
        if(hasAbilitySelected == true && abilityNumberSelected == 3)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();
            ButtonKnives.transform.GetChild(2).gameObject.SetActive(false);
            clickBackAudio.Play();
            gameGenerator.SetPossiblePointsAbilityOff();
        }
        else
        {
            if(hasAbilitySelected == true)
            {
                ResetAllButtons();
            }

            if(numberOfKnives > 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 3;

                ButtonSelectedOn(2);
                ButtonKnives.transform.GetChild(2).gameObject.SetActive(true);

                if(hasKniveTraining == true)
                {
                    kniveThrowingRange = 3;
                }
                else
                {
                    kniveThrowingRange = 2;
                }

                clickNormalAudio.Play();

                gameGenerator.SetPossiblePointsOfKnive(kniveThrowingRange);
            }
        }
    }

    /// <summary>
    /// Same spending steps as SetUseHE, applied to knives.
    /// </summary>
    public void SetUseKnives()
    {
        UnSelectAnyButton();
        numberOfKnives--;
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        ButtonKnives.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonKnives.transform.GetChild(2).gameObject.SetActive(false);
        gameGenerator.SetPossiblePointsAbilityOff();
        RefreshAllActionButton();
    }

    /// <summary>
    /// Crossbow is ability 4, selectable while numberOfBolts is above 0. Unlike the other
    /// abilities, its range is passed straight from the crossbowRange field with no adjustment
    /// here.
    /// </summary>
    public void PressCrossbow()
    {
        if(hasAbilitySelected == true && abilityNumberSelected == 4)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();
            ButtonCrossbow.transform.GetChild(2).gameObject.SetActive(false);
            clickBackAudio.Play();
            gameGenerator.SetPossiblePointsAbilityOff();
        }
        else
        {
            if(hasAbilitySelected == true)
            {
                ResetAllButtons();
            }

            if(numberOfBolts > 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 4;

                ButtonSelectedOn(3);
                ButtonCrossbow.transform.GetChild(2).gameObject.SetActive(true);

                clickNormalAudio.Play();

                gameGenerator.SetPossiblePointsOfCrossbow(crossbowRange);
            }
        }
    }

    /// <summary>
    /// Same spending steps as SetUseHE, applied to crossbow bolts.
    /// </summary>
    public void SetUseCrossbow()
    {
        UnSelectAnyButton();
        numberOfBolts--;
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        ButtonCrossbow.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonCrossbow.transform.GetChild(2).gameObject.SetActive(false);
        gameGenerator.SetPossiblePointsAbilityOff();
        RefreshAllActionButton();
    }


    /// <summary>
    /// Stun grenade is ability 5, selectable while numberOfGrenadesStun is above 0. It marks
    /// targets with the same SetPossiblePointsOfHE call and range 4 as the explosive grenade, so
    /// both grenades share one targeting pattern.
    /// </summary>
    public void PressStunGrenade()
    {
        if(hasAbilitySelected == true && abilityNumberSelected == 5)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();
            ButtonStunGrenade.transform.GetChild(2).gameObject.SetActive(false);
            clickBackAudio.Play();
            gameGenerator.SetPossiblePointsAbilityOff();
        }
        else
        {
            if(hasAbilitySelected == true)
            {
                ResetAllButtons();
            }

            if(numberOfGrenadesStun > 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 5;

                ButtonSelectedOn(4);
                ButtonStunGrenade.transform.GetChild(2).gameObject.SetActive(true);

                clickNormalAudio.Play();

                gameGenerator.SetPossiblePointsOfHE(4);
            }
        }
    }

    /// <summary>
    /// Same spending steps as SetUseHE, applied to stun grenades.
    /// </summary>
    public void SetUseStunGrenade()
    {
        UnSelectAnyButton();
        numberOfGrenadesStun--;
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        ButtonStunGrenade.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonStunGrenade.transform.GetChild(2).gameObject.SetActive(false);
        gameGenerator.SetPossiblePointsAbilityOff();
        RefreshAllActionButton();
    }

    /// <summary>
    /// Clears whatever ability is selected, without playing a sound. It resets the selection fields
    /// and target points, repaints all five buttons opaque white and hides their selection markers.
    /// The highlight frame and the cooldown overlays are left alone.
    /// </summary>
    void ResetAllButtons()
    {
        hasAbilitySelected = false;
        abilityNumberSelected = 0;

        gameGenerator.SetPossiblePointsAbilityOff();

        ButtonJump.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonJump.transform.GetChild(3).gameObject.SetActive(false);

        ButtonExplosiveGrenade.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonExplosiveGrenade.transform.GetChild(2).gameObject.SetActive(false);

        ButtonCrossbow.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonCrossbow.transform.GetChild(2).gameObject.SetActive(false);

        ButtonKnives.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonKnives.transform.GetChild(2).gameObject.SetActive(false);
        
        ButtonStunGrenade.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        ButtonStunGrenade.transform.GetChild(2).gameObject.SetActive(false);
    }

    /// <summary>
    /// Redraws the jump and shield cooldown overlays from their current values but, unlike
    /// RefreshCooldowns, never decrements the counters. The maximums match RefreshCooldowns: 5 for
    /// jump (4 with endurance) and 6 for the shield.
    /// </summary>
    void RefreshCoolsDownsForLoading()
    {
        float maxJumpCooldown = 0f;
        if(hasEndurance == false)
        {
            maxJumpCooldown = 5;
        }
        else
        {
            maxJumpCooldown = 4;
        }

        if(jumpCooldown > 0)
        {

            // With isFirstTimeJump set, it only clears the flag and leaves the jump overlay as it
            // is.
            if(isFirstTimeJump == false)
            {
                if(jumpCooldown <= 0)
                {
                    ButtonJump.transform.GetChild(1).gameObject.SetActive(false);
                    ButtonJump.transform.GetChild(2).gameObject.SetActive(false);
                    jumpCooldown = 0;
                }
                else
                {
                    ButtonJump.transform.GetChild(1).gameObject.SetActive(true);
                    ButtonJump.transform.GetChild(2).gameObject.SetActive(true);
                    ButtonJump.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = jumpCooldown / maxJumpCooldown;
                    ButtonJump.transform.GetChild(2).gameObject.GetComponent<Text>().text = "" + jumpCooldown;
                }
            }
            else
            {
                isFirstTimeJump = false;
            }
            
        }
        else
        {
            ButtonJump.transform.GetChild(1).gameObject.SetActive(false);
            ButtonJump.transform.GetChild(2).gameObject.SetActive(false);
            jumpCooldown = 0;
        }

        // A pending shield cooldown is shown as the remaining count over its maximum of 6. With no
        // cooldown and hasAngelShield set, the shield is activated on the character and the
        // overlay hidden.
        if(magicShieldCooldown > 0)
        {
            if(magicShieldCooldown <= 0)
            {
                Player1.GetComponent<Character>().ActivateShield();
                magicShieldCooldown = 0;
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(false);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(true);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(true);
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = magicShieldCooldown / 6f;
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + magicShieldCooldown;
            }
        }
        else if(hasAngelShield == true)
        {
            Player1.GetComponent<Character>().ActivateShield();
            magicShieldCooldown = 0;
            MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(false);
            MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Advances both cooldowns one step per call. The jump counter is decremented unless
    /// isFirstTimeJump is set; reaching 0 hides its fill and counter, so PressJump can select it
    /// again. The shield counter is always decremented. Starting from 6 after
    /// SetMagicShieldDepleted, it shows 5 (fill 5/6, about 0.83), then 4, 3, 2 and 1. On the sixth
    /// call it reaches 0 and ActivateShield is called.
    /// </summary>
    public void RefreshCooldowns()
    {
        float maxJumpCooldown = 0f;
        if(hasEndurance == false)
        {
            maxJumpCooldown = 5;
        }
        else
        {
            maxJumpCooldown = 4;
        }

        if(jumpCooldown > 0)
        {
            if(isFirstTimeJump == false)
            {
                jumpCooldown--;
                if(jumpCooldown <= 0)
                {
                    ButtonJump.transform.GetChild(1).gameObject.SetActive(false);
                    ButtonJump.transform.GetChild(2).gameObject.SetActive(false);
                    jumpCooldown = 0;
                }
                else
                {
                    ButtonJump.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = jumpCooldown / maxJumpCooldown;
                    ButtonJump.transform.GetChild(2).gameObject.GetComponent<Text>().text = "" + jumpCooldown;
                }
            }
            else
            {
                isFirstTimeJump = false;
            }
            
        }
        else
        {
            ButtonJump.transform.GetChild(1).gameObject.SetActive(false);
            ButtonJump.transform.GetChild(2).gameObject.SetActive(false);
            jumpCooldown = 0;
        }
        if(magicShieldCooldown > 0)
        {
            magicShieldCooldown--;
            if(magicShieldCooldown <= 0)
            {
                Player1.GetComponent<Character>().ActivateShield();
                magicShieldCooldown = 0;
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(false);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(true);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(true);
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = magicShieldCooldown / 6f;
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + magicShieldCooldown;
            }
            
        }
        else if(hasAngelShield == true)
        {
            // While the shield cooldown is 0 and hasAngelShield is set, each call invokes
            // ActivateShield again.
            Player1.GetComponent<Character>().ActivateShield();
            magicShieldCooldown = 0;
            MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(false);
            MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Zeroes both counters, then lets RefreshCooldowns hide the jump overlay and, with
    /// hasAngelShield, activate the shield. Neither counter is decremented, because both decrement
    /// branches need a value above 0.
    /// </summary>
    public void ResetCooldowns()
    {
        jumpCooldown = 0;
        magicShieldCooldown = 0;
        RefreshCooldowns();
    }

    /// <summary>
    /// Starts the 6-step shield cooldown and shows its overlay; RefreshCooldowns counts it down and
    /// calls ActivateShield when it reaches 0.
    /// </summary>
    public void SetMagicShieldDepleted()
    {
        magicShieldCooldown = 6;
        MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(true);
        MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(true);
        // The fill is read back through GetMagicShieldCooldown rather than from the field, and
        // divided by the same maximum of 6.
        MagicShieldCooldownShow.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = (GetMagicShieldCooldown() / 6);
        MagicShieldCooldownShow.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + GetMagicShieldCooldown();
    }

    /// <summary>
    /// Writes each consumable's remaining count into child 1 of its button. Jump is not included
    /// because it uses a cooldown instead of a count.
    /// </summary>
    public void RefreshAllActionButton()
    {
        ButtonKnives.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + numberOfKnives;
        ButtonCrossbow.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + numberOfBolts;
        ButtonExplosiveGrenade.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + numberOfGrenadesHE;
        ButtonStunGrenade.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + numberOfGrenadesStun;
    }

    /// <summary>
    /// Shows a floating message above the player using the first inactive object in the
    /// PlayerMessageTexts pool. If every entry is active, the message is dropped without notice.
    /// Each shown text rises 45 units over 1 second while fading out, and is deactivated after 1
    /// second, which returns it to the pool.
    /// </summary>
    public void SetPlayerMessage(string message)
    {
        for(int i = 0; i < PlayerMessageTexts.Length; i++)
        {
            if(PlayerMessageTexts[i].activeSelf == false)
            {
                // The text starts 20 units above the player. Its sorting layer is set on the
                // MeshRenderer, because TextMeshPro text is drawn through that renderer.
                PlayerMessageTexts[i].transform.position = Player1.transform.position + new Vector3(0, 20, 0);
                PlayerMessageTexts[i].GetComponent<TextMeshPro>().text = message;
                PlayerMessageTexts[i].GetComponent<MeshRenderer>().sortingLayerName = "upground";
                // Opacity is restored because a reused entry was left faded out by FadePlayerText.
                PlayerMessageTexts[i].GetComponent<TextMeshPro>().color = new Color32(255, 255, 255, 255);
                PlayerMessageTexts[i].SetActive(true);
                LeanTween.move(PlayerMessageTexts[i], PlayerMessageTexts[i].transform.position + new Vector3(0, 45, 0), 1f);
                // The fade and the disable both last 1 second, so the entry goes inactive at about
                // the moment it becomes invisible.
                StartCoroutine(FadePlayerText(PlayerMessageTexts[i], 1f));
                StartCoroutine(DisablePlayerText(PlayerMessageTexts[i]));
                break;
            }
        }
        
        
    }

    /// <summary>
    /// Lowers alpha linearly from 1 to 0 over fadeTime, once per frame; with fadeTime 1, alpha is
    /// 0.75 at 0.25 seconds elapsed. The colour is forced to white each frame, so any other tint is
    /// replaced. The loop ends before it writes alpha 0, leaving a nearly transparent text for
    /// DisablePlayerText to hide.
    /// </summary>
    IEnumerator FadePlayerText(GameObject textToFade, float fadeTime)
    {
        float elapsedTime = 0;
        while (elapsedTime < fadeTime)
        {
            textToFade.GetComponent<TextMeshPro>().color = new Color(1f, 1f, 1f, 1f - Mathf.Lerp(0f, 1f, (elapsedTime/fadeTime)));
            yield return null;
            elapsedTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Returns the text to the pool after a fixed 1 second, whatever fadeTime was given to
    /// FadePlayerText.
    /// </summary>
    IEnumerator DisablePlayerText(GameObject thisText)
    {
        yield return new WaitForSeconds(1f);
        thisText.SetActive(false);
    }
}
