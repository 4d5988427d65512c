/*
 * Runs the skill shop between levels and the start of each dungeon run. PressLearnSkill spends
 * currentExperiencePoints on the skill picked by currentSelectedSkill. It reports refusals through
 * message helpers that share one fade tween and one DisableInfoText timer on SkillPanelInfoText.
 * Retry and PressPlayDungeon both fade RetryFader to black and hand off to SetRetryFaderOut, which
 * clears skills and stock, sets starting health and XP from cleared dungeons, prepares the chosen
 * dungeon and opens the loadout and intro panels with movement locked. PressStartDungeon then
 * builds level 1 and unlocks movement. Text is chosen by language: 0 English, 1 Portuguese, 2
 * Spanish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Shows the tooltip and writes the name of the power for icon numberOfIcon (1 to 7) into the
    /// Text of its first child, in the current language. The numbers are the ones PressLearnSkill
    /// passes to SetNewIconShow, such as 2 for the charge attack and 7 for the unstoppable bolts.
    /// Any other number, or a language other than 0 to 2, still activates the tooltip but leaves
    /// its earlier text in place.
    /// </summary>
    public void MouseOverIconShowPower(int numberOfIcon)
    {
        IconTooltipShow.SetActive(true);

        if (numberOfIcon == 1)
        {
            if (language == 0)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Magic Shield available";
            }

            if (language == 1)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Escudo Mágico disponível";
            }

            if (language == 2)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Escudo Mágico disponible";
            }
        }

        if (numberOfIcon == 2)
        {
            if (language == 0)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Charge Attack available";
            }

            if (language == 1)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Ataque Carga disponível";
            }

            if (language == 2)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Ataque Carga disponible";
            }
        }

        if (numberOfIcon == 3)
        {
            if (language == 0)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Stun Jump available";
            }

            if (language == 1)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Pulo Atordoador disponível";
            }

            if (language == 2)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Salto Aturdidor disponible";
            }
        }

        if (numberOfIcon == 4)
        {
            if (language == 0)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Demon Killer";
            }

            if (language == 1)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Mata Demónios";
            }

            if (language == 2)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Mata Demonios";
            }
        }

        if (numberOfIcon == 5)
        {
            if (language == 0)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Arc Attack Available";
            }

            if (language == 1)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Ataque em Arco disponível";
            }

            if (language == 2)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Ataque en Arco disponible";
            }
        }

        if (numberOfIcon == 6)
        {
            if (language == 0)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Jump Killer Available";
            }

            if (language == 1)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Pulo Assassino disponível";
            }

            if (language == 2)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Salto Asesino disponible";
            }
        }

        if (numberOfIcon == 7)
        {
            if (language == 0)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Unstoppable Bolts Available";
            }

            if (language == 1)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Setas Imparáveis disponiveis";
            }

            if (language == 2)
            {
                IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Flechas Imparables disponibles";
            }
        }
    }

    /// <summary>
    /// Only hides the tooltip and keeps its text; the next MouseOverIconShowPower call overwrites
    /// that text.
    /// </summary>
    public void MouseStopIconShowPower()
    {
        IconTooltipShow.SetActive(false);
    }

    /// <summary>
    /// Sets every slot of iconsShow to 0 and keeps the array and its length; an empty array is left
    /// as it is.
    /// </summary>
    public void ClearIconShows()
    {
        for(int a = 0; a < iconsShow.Length; a++)
        {
            iconsShow[a] = 0;
        }
    }

    /// <summary>
    /// Buys or applies the skill at index currentSelectedSkill, which also indexes skillListPrice
    /// and buttonLearnSkills. Each successful branch subtracts the price from
    /// currentExperiencePoints, rewrites the "XP: n" label, applies the effect and plays
    /// getEquipmentSkillAudio. For example, with 5 XP and a price of 2, case 1 leaves 3 XP and adds
    /// 3 bolts. Cases 0 to 4 can be bought again and again. Cases 5 to 18 are guarded so their
    /// effect is gained once, and their button is hidden. A refusal changes no state and only shows
    /// a message.
    /// </summary>
    public void PressLearnSkill()
    {
        // An index outside 0 to 18 matches no case, so nothing is bought and only
        // RefreshSkillPanel runs.
        switch (currentSelectedSkill) 
        {
            case 0: // heal
                
                // Healing is refused while health equals its maximum, so no XP is spent on a full
                // bar.
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && Player1.GetComponent<Character>().healthPoints != Player1.GetComponent<Character>().maxHealthPoints)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    Player1.GetComponent<Character>().RestoreHealth(10);
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    // At full health the full-health message is shown even when XP is also short,
                    // because this check comes before the XP message.
                    if(Player1.GetComponent<Character>().healthPoints == Player1.GetComponent<Character>().maxHealthPoints)
                    {
                        if (language == 0)
                        {
                            SetMessageToDisplay("Health already full");
                        }

                        if (language == 1)
                        {
                            SetMessageToDisplay("Saúde já está no máximo");
                        }

                        if (language == 2)
                        {
                            SetMessageToDisplay("Salud ya llena");
                        }
                    }
                    else
                    {
                        NotEnoughExperiencePoints();
                    }
                }
                break;

            case 1: // arc training, 3 bolts
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill])
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    // Consumable stock. RefreshAllActionButton makes the new count show on the
                    // action buttons at once; cases 2 to 4 follow the same pattern.
                    numberOfBolts += 3;
                    RefreshAllActionButton();
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 2: // knives training, 3 knives
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill])
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    numberOfKnives += 3;
                    RefreshAllActionButton();
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;
            
            case 3: // one H.E. grenade

                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill])
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    numberOfGrenadesHE ++;
                    RefreshAllActionButton();
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;
            
            case 4: // one Stun grenade

                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill])
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    numberOfGrenadesStun ++;                    
                    RefreshAllActionButton();
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;
            
            case 5: // Increase Max Health (max 10)
                
                // Max health rises one step per purchase, and only while it is below 10.
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && Player1.GetComponent<Character>().maxHealthPoints < 10)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    Player1.GetComponent<Character>().IncreaseMaxHealth();
                    // Read again after IncreaseMaxHealth: when this purchase brings the maximum to
                    // 10, the button is hidden. For example, a maximum of 9 becomes 10 here and
                    // the button disappears.
                    if(Player1.GetComponent<Character>().maxHealthPoints >= 10)
                    {
                        buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    }
                    getEquipmentSkillAudio.Play();
                }
                else if(Player1.GetComponent<Character>().maxHealthPoints < 10)
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 6: // Unlock Charge Attack
                
                // One-time unlock: the has-flag blocks a second purchase, and hiding the button
                // takes it off the panel. SetNewIconShow(2) adds the icon whose tooltip is number
                // 2 in MouseOverIconShowPower.
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasChargeAttack == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasChargeAttack = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    SetNewIconShow(2);
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 7: // Knive Training
                
                // Cases 7, 8 and 12 only set their flag and hide the button; they add no icon and
                // change nothing on the character here.
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasKniveTraining == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasKniveTraining = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    getEquipmentSkillAudio.Play();
                    
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 8: // Long Jump
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasLongJump == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasLongJump = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    getEquipmentSkillAudio.Play();
                    
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 9: // Smashing Jump
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasSmashingJump == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasSmashingJump = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    SetNewIconShow(3);
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 10: // Unstoppable Bolt
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasUnstoppableBolt == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasUnstoppableBolt = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    getEquipmentSkillAudio.Play();
                    SetNewIconShow(7);
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 11: // Shield
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasShield == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasShield = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    // The sprite is set to the first entry of shieldSprites before the shield
                    // object is shown, so it appears with that look. Case 14 later swaps in the
                    // second entry on the same object.
                    Player1.GetComponent<Character>().characterShieldSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().shieldSprites[0];
                    Player1.GetComponent<Character>().characterShieldSprite.SetActive(true);
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 12: // Endurance
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasEndurance == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasEndurance = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 13: // Demon Slayer
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasDemonSlayer == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasDemonSlayer = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    SetNewIconShow(4);
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 14: // Holy Shield (requires shield)
                
                // Holy Shield builds on case 11: it needs hasShield and reuses the shield object
                // already shown, changing only its sprite.
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasHolyShield == false && hasShield == true)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasHolyShield = true;
                    Player1.GetComponent<Character>().characterShieldSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().shieldSprites[1];
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    getEquipmentSkillAudio.Play();
                }
                else if(hasShield == false)
                {
                    NoShieldMessage();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 15: // Demon Killer
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasDemonKiller == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasDemonKiller = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    SetNewIconShow(5);
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 16: // Angel's wings, requires Long jump
                
                // Angel's Wings builds on case 8 the way Holy Shield builds on the shield; buying
                // it turns on both wing objects of the character.
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasAngelsWings == false && hasLongJump == true)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasAngelsWings = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    Player1.GetComponent<Character>().characterWingLeft.SetActive(true);
                    Player1.GetComponent<Character>().characterWingRight.SetActive(true);
                    getEquipmentSkillAudio.Play();
                }
                else if(hasLongJump == false)
                {
                    NotLongJumpMessage();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 17: // Jump Kill
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasJumpKill == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasJumpKill = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    SetNewIconShow(6);
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;

            case 18: // Angel Shield
                
                if (currentExperiencePoints >= skillListPrice[currentSelectedSkill] && hasAngelShield == false)
                {
                    currentExperiencePoints -= skillListPrice[currentSelectedSkill];
                    experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
                    hasAngelShield = true;
                    buttonLearnSkills[currentSelectedSkill].SetActive(false);
                    // Unlike case 11, this calls ActivateShield on the Character instead of
                    // setting the shield sprite here.
                    Player1.GetComponent<Character>().ActivateShield();
                    getEquipmentSkillAudio.Play();
                }
                else
                {
                    NotEnoughExperiencePoints();
                }
                break;
                
        }

        // Runs after every press, successful or not, so the panel shows the new XP and any hidden
        // buttons.
        RefreshSkillPanel();
    }

    /// <summary>
    /// Shows message in red on SkillPanelInfoText and fades it to transparent over 0.5 s after
    /// delay seconds. The running tween is cancelled and the DisableInfoText coroutine named here
    /// is stopped first, so an earlier message's fade or hide timer can't act on this one. Setting
    /// the colour back to alpha 1 undoes a half-finished fade.
    /// </summary>
    private void SetMessageToDisplay(string message, float delay)
    {
        LeanTween.cancel(SkillPanelInfoText);
        StopCoroutine("DisableInfoText");
        SkillPanelInfoText.GetComponent<Text>().text = message;
        // 193/255 in red only, with full alpha, gives an opaque dark red. Every info message here
        // uses this colour.
        SkillPanelInfoText.GetComponent<Text>().color = new Color(193.0f/255.0f, 0/255.0f, 0/255.0f, 1.0f);
        SkillPanelInfoText.SetActive(true);
        LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(), 0.0f, 0.5f).setDelay(delay);
        // DisableInfoText is started by name; that is what lets StopCoroutine with the same string
        // stop it.
        StartCoroutine("DisableInfoText");
    }

    /// <summary>
    /// Same steps as the overload above with a fixed 2.0 s delay: the fade ends at 2.0 + 0.5 = 2.5
    /// s, when DisableInfoText turns the text off. PressLearnSkill uses it for the full-health
    /// message.
    /// </summary>
    private void SetMessageToDisplay(string message)
    {
        LeanTween.cancel(SkillPanelInfoText);
        StopCoroutine("DisableInfoText");
        SkillPanelInfoText.GetComponent<Text>().text = message;
        SkillPanelInfoText.GetComponent<Text>().color = new Color(193.0f/255.0f, 0/255.0f, 0/255.0f, 1.0f);
        SkillPanelInfoText.SetActive(true);
        LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(), 0.0f, 0.5f).setDelay(2.0f);
        StartCoroutine("DisableInfoText");
    }

    /// <summary>
    /// Same show, fade and hide steps as SetMessageToDisplay, with the shield prerequisite text
    /// picked by language.
    /// </summary>
    private void NoShieldMessage()
    {
        LeanTween.cancel(SkillPanelInfoText);
        StopCoroutine("DisableInfoText");

        if (language == 0)
        {
            SkillPanelInfoText.GetComponent<Text>().text = "Requires Shield";
        }

        if (language == 1)
        {
            SkillPanelInfoText.GetComponent<Text>().text = "Requer o Escudo";
        }

        if (language == 2)
        {
            SkillPanelInfoText.GetComponent<Text>().text = "Requiere el Escudo";
        }

        SkillPanelInfoText.GetComponent<Text>().color = new Color(193.0f/255.0f, 0/255.0f, 0/255.0f, 1.0f);
        SkillPanelInfoText.SetActive(true);
        LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(), 0.0f, 0.5f).setDelay(2.0f);
        StartCoroutine("DisableInfoText");
    }

    /// <summary>
    /// Same steps again, with the Long Jump prerequisite text that case 16 needs.
    /// </summary>
    private void NotLongJumpMessage()
    {
        LeanTween.cancel(SkillPanelInfoText);
        StopCoroutine("DisableInfoText");

        if (language == 0)
        {
            SkillPanelInfoText.GetComponent<Text>().text = "Requires Long Jump skill";
        }

        if (language == 1)
        {
            SkillPanelInfoText.GetComponent<Text>().text = "Requer habilidade de Salto Longo";
        }

        if (language == 2)
        {
            SkillPanelInfoText.GetComponent<Text>().text = "Requiere habilidad de Salto Largo";
        }

        SkillPanelInfoText.GetComponent<Text>().color = new Color(193.0f/255.0f, 0/255.0f, 0/255.0f, 1.0f);
        SkillPanelInfoText.SetActive(true);
        LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(), 0.0f, 0.5f).setDelay(2.0f);
        StartCoroutine("DisableInfoText");
    }

    /// <summary>
    /// Waits 2.5 s, which is the 2.0 s fade delay plus the 0.5 s fade, then deactivates the text.
    /// Every message helper stops this coroutine before starting it again, so only the latest
    /// message's timer hides the text.
    /// </summary>
    IEnumerator DisableInfoText()
    {
        yield return new WaitForSeconds(2.5f);
        SkillPanelInfoText.SetActive(false);
    }

    /// <summary>
    /// Same steps, with the XP shortage text; it is the usual refusal message of PressLearnSkill.
    /// </summary>
    private void NotEnoughExperiencePoints()
    {
        LeanTween.cancel(SkillPanelInfoText);
        StopCoroutine("DisableInfoText");

        if (language == 0)
        {
            SkillPanelInfoText.GetComponent<Text>().text = "Not enough Experience Points (XP)";
        }

        if (language == 1)
        {
            SkillPanelInfoText.GetComponent<Text>().text = "Pontos de Experiência insuficientes (XP)";
        }

        if (language == 2)
        {
            SkillPanelInfoText.GetComponent<Text>().text = "No hay suficientes Puntos de Experiencia (XP)";
        }

        SkillPanelInfoText.GetComponent<Text>().color = new Color(193.0f/255.0f, 0/255.0f, 0/255.0f, 1.0f);
        SkillPanelInfoText.SetActive(true);
        LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(), 0.0f, 0.5f).setDelay(2.0f);
        StartCoroutine("DisableInfoText");
    }

    public void CheatHealthButton()
    {
        // Restores 10 health at no XP cost and plays no sound.
        Player1.GetComponent<Character>().RestoreHealth(10);
    }

    public void CheatHEButton()
    {
        // Adds 100 H.E. grenades at no cost; RefreshAllActionButton is needed for the new count to
        // show.
        numberOfGrenadesHE += 100;
        RefreshAllActionButton();
    }

    /// <summary>
    /// Starts a new run after a loss. The lose panel closes, and RetryFader is made transparent and
    /// active, then fades to opaque black over 0.5 s. SetRetryFaderOut first waits the same 0.5 s,
    /// so the reset happens while the screen is covered.
    /// </summary>
    public void Retry()
    {
        clickStartAudio.Play();
        LosePanel.SetActive(false);
        // Alpha is set to 0 here so each fade to black starts from clear, whatever state an
        // earlier fade left.
        RetryFader.GetComponent<Image>().color = new Color(0,0,0,0);
        RetryFader.SetActive(true);
        UnSelectAnyButton();
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 1.0f, 0.5f).setEase(LeanTweenType.easeInOutCirc); 
        StartCoroutine("SetRetryFaderOut");
    }

    /// <summary>
    /// Resets the run behind the black fader, then fades out the fader and shows the intro panel.
    /// Every skill flag, consumable count and jumpCooldown goes back to false or 0, so nothing
    /// bought in the last run carries over. Starting values come from cleared dungeons: health and
    /// max health are 4 after dungeon 2, else 3. XP is 1 after dungeon 3, else 0. Dungeon 4 adds
    /// one to healthPoints and one to XP. For example, with dungeons 3 and 4 cleared, XP starts at
    /// 2.
    /// </summary>
    IEnumerator SetRetryFaderOut()
    {
        yield return new WaitForSeconds(0.5f);
        LoseImageDeath.SetActive(false);
        normalLevelsMusic.Stop();
        hardLevelsMusic.Stop();
        bossLevelMusic.Stop();
        ResetAllButtons();
        UnSelectAnyButton();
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
        
        // The loadout panel opens before the intro and shows the points ResetLoadout set when the
        // run came from PressPlayDungeon.
        LoadoutPanel.SetActive(true);
        RefreshLoadoutPanel();

        if(hasDungeon2Done == true)
        {
            Player1.GetComponent<Character>().maxHealthPoints = 4;
            Player1.GetComponent<Character>().healthPoints = 4;
        }
        else
        {
            Player1.GetComponent<Character>().maxHealthPoints = 3;
            Player1.GetComponent<Character>().healthPoints = 3;
        }

        if(hasDungeon3Done == true)
        {
            currentExperiencePoints = 1;
        }
        else
        {
            currentExperiencePoints = 0;
        }

        // This step comes after the base health and XP values, so it adds to them and is not
        // overwritten.
        if(hasDungeon4Done == true)
        {
            Player1.GetComponent<Character>().healthPoints ++;
            currentExperiencePoints ++;
        }

        // Needed because currentExperiencePoints was set directly here, not through a purchase
        // that would update the label.
        experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;

        RefreshAllActionButton();
        GameNameHolder.SetActive(false);
        ResetCooldowns();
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
        // Every run starts again at level 1, which PressStartDungeon builds.
        currentDungeonLevel = 1;

        if (language == 0)
        {
            CurrentLevelShow.GetComponent<Text>().text = "Level " + currentDungeonLevel;
        }

        if (language == 1)
        {
            CurrentLevelShow.GetComponent<Text>().text = "Nível " + currentDungeonLevel;
        }

        if (language == 2)
        {
            CurrentLevelShow.GetComponent<Text>().text = "Nivel " + currentDungeonLevel;
        }

        Player1.GetComponent<Character>().ShowCharacterForNewGame();

        // dungeonChoosen (0 to 3) picks the enemy set and the objective text on the second child
        // of the intro panel. For languages 1 and 2 the Start label under its third child is set
        // too; for language 0 that label stays as it is. Any other value sets neither.
        if(dungeonChoosen == 0)
        {
            SetDungeon1Enemies();

            if (language == 0)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat Baal.";
            }

            if (language == 1)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença o Baal.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
            }

            if (language == 2)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote el Baal.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
            }
        }

        if(dungeonChoosen == 1)
        {
            SetDungeon2Enemies();

            if (language == 0)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat Malphas.";
            }

            if (language == 1)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença a Malphas.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
            }

            if (language == 2)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote el Malphas.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
            }
        }

        if(dungeonChoosen == 2)
        {
            SetDungeon3Enemies();

            if (language == 0)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat The Devil.";
            }

            if (language == 1)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença ao Diabo.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
            }

            if (language == 2)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote el Diablo.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
            }
        }

        if(dungeonChoosen == 3)
        {
            SetDungeon4Enemies();

            if (language == 0)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat Lilith.";
            }

            if (language == 1)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença a Lilith";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
            }

            if (language == 2)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote a Lilith";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
            }
        }

        // Movement stays locked while the intro panel is up; PressStartDungeon turns it back on.
        gameGenerator.SetPlayerCanMove(false);
        // Fades the fader back to clear over 0.5 s; the wait that follows lets the fade finish
        // before the fader is deactivated and the intro is shown.
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 0.0f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        RetryFader.SetActive(false);
        IntroDungeonInfo.SetActive(true);
        // The score is cleared last, after the fader is gone.
        Player1.GetComponent<Character>().ResetScoreStuff();
        currentScore = 0;
    }

    /// <summary>
    /// Starts a run in dungeon dungeonNumber (0 to 3) from the menu, set up as Retry sets one up:
    /// the loadout panel, then the intro panel. While alreadyPlayed was never saved, the press only
    /// shows the training recommendation, once; the next press starts the run.
    /// </summary>
    public void PressPlayDungeon(int dungeonNumber)
    {
        clickStartAudio.Play();
        // Only the presence of the key is checked, not its value, so the saved false still lets
        // the next press through.
        if (!ES2.Exists("main.txt?tag=alreadyPlayed"))
        {
            // Saved as false: the recommendation has been made, but training was not played.
            ES2.Save(false, "main.txt?tag=alreadyPlayed");
            RecommendTrainingPanel.SetActive(true);
            return;
        }

        RecommendTrainingPanel.SetActive(false);
        isTraining = false;
        dungeonChoosen = dungeonNumber;

        // Both run before the fade starts; ResetLoadout sets the points that RefreshLoadoutPanel
        // then shows in SetRetryFaderOut.
        SetValues();
        ResetLoadout();

        lavaAmbientAudio.Play();

        // From here on the same fade and set-up as Retry.
        RetryFader.GetComponent<Image>().color = new Color(0,0,0,0);
        RetryFader.SetActive(true);
        UnSelectAnyButton();
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 1.0f, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        StartCoroutine("SetRetryFaderOut");
    }

    /// <summary>
    /// Every run, started or continued, starts with no packs and 3 loadout points, plus one for
    /// each of dungeons 1 to 3 already cleared, as their boost tooltips promise.
    /// </summary>
    void ResetLoadout()
    {
        // For example, with dungeons 1 and 3 cleared the total is 3 + 1 + 1 = 5 points, all of
        // them remaining. Clearing dungeon 4 adds no point here.
        maxLoadoutPoints = 3;
        if (hasDungeon1Done == true)
            maxLoadoutPoints++;
        if (hasDungeon2Done == true)
            maxLoadoutPoints++;
        if (hasDungeon3Done == true)
            maxLoadoutPoints++;
        remainingLoadoutPoints = maxLoadoutPoints;

        numberOfBoltsLoadout = 0;
        numberOfKniveLoadout = 0;
        numberOfHELoadout = 0;
        numberOfFlashLoadout = 0;
        numberOfBoltsLoadoutShow.GetComponent<Text>().text = numberOfBoltsLoadout + "";
        numberOfKnivesLoadoutShow.GetComponent<Text>().text = numberOfKniveLoadout + "";
        numberOfHELoadoutShow.GetComponent<Text>().text = numberOfHELoadout + "";
        numberOfFlashLoadoutShow.GetComponent<Text>().text = numberOfFlashLoadout + "";

        // The remaining count is wrapped in a rich-text colour tag so it shows in orange. A
        // language outside 0 to 2 leaves the label unchanged.
        if (language == 0)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Remaining points: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        if (language == 1)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Pontos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        if (language == 2)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Puntos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";

        // Every increase button starts enabled and every decrease button disabled, because all
        // counts are 0. DecreaseLoadoutButtons is read with the same i, so it must have at least
        // as many entries as IncreaseLoadoutButtons.
        for (int i = 0; i < IncreaseLoadoutButtons.Length; i++)
        {
            IncreaseLoadoutButtons[i].GetComponent<Button>().interactable = true;
            DecreaseLoadoutButtons[i].GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// The intro panel's Start: closes the loadout and intro panels, builds level 1 of the chosen
    /// dungeon, starts the timer and lets the player move.
    /// </summary>
    public void PressStartDungeon()
    {
        clickStartAudio.Play();
        LoadoutPanel.SetActive(false);
        IntroDungeonInfo.SetActive(false);

        // Enemies left from a lost run are taken away before level 1 is built.
        gameGenerator.ResetAllNPC();
        // Built from dungeonChoosen and currentDungeonLevel, which SetRetryFaderOut set to 1.
        // UpdatePlayerHealth then shows the health that was set there.
        gameGenerator.GenerateNewDungeon(dungeonChoosen, currentDungeonLevel);
        UpdatePlayerHealth();

        // The timer starts at 100, like the hit and move scores SetRetryFaderOut resets.
        gameGenerator.StartCountingDungeonTime(100);
        gameGenerator.SetPlayerCanMove(true);
    }

    /// <summary>
    /// From the lose panel back to the main menu, through the same fade and menu set-up as
    /// ContinueAfterWin.
    /// </summary>
    public void ReturnToMenu()
    {
        // Differs from Retry in two ways: it plays the back sound, and it starts
        // SetEndingBackToCampaignMenu instead of SetRetryFaderOut.
        clickBackAudio.Play();
        LosePanel.SetActive(false);
        RetryFader.GetComponent<Image>().color = new Color(0,0,0,0);
        RetryFader.SetActive(true);
        UnSelectAnyButton();
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        StartCoroutine("SetEndingBackToCampaignMenu");
    }
}
