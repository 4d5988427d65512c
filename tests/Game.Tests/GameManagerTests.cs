/*
 * Exercises GameManager through typed commands that press its buttons, set its controls and wait,
 * then reads its UI texts, audio sources and ES2 saves. Saves written before Start, as Cleared
 * does, stand for an earlier player's progress, and a second Start within a test checks what
 * survives a restart. StartRun presses the dungeon button twice so the recommendation shown on the
 * first press is passed. After that, PressStartDungeon leaves the intro and loadout panels for
 * play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// GameManager's menus, settings, language, loadout, campaign start, level change and way back to
/// the menu.
/// </summary>
public class GameManagerTests : GameTest
{
    /// <summary>
    /// Read through scene on every use, so it follows the scene a second Start brings up.
    /// </summary>
    GameManager manager => scene.Manager;

    /// <summary>
    /// Reads the Text component of a shown object, such as a counter or panel line.
    /// </summary>
    static string TextOf(GameObject shown) => shown.GetComponent<Text>().text;

    /// <summary>
    /// A button's label is the Text of its first child.
    /// </summary>
    static string LabelOf(GameObject button) => button.transform.GetChild(0).GetComponent<Text>().text;

    // What a player who has cleared these dungeons (1 to 4) has saved.
    void Cleared(params int[] dungeons)
    {
        foreach (var dungeon in dungeons)
        {
            // Writes the same hasDungeonNDone tags a won run sets, as the win panel test checks
            // for dungeon 1.
            ES2.Save(true, "main.txt?tag=hasDungeon" + dungeon + "Done");
        }
    }

    // From the menu into dungeon 0..3: the first press only recommends training, the next starts.
    string StartRun(int dungeon)
    {
        // Returns the joined output of all three commands, which
        // ARunStartsInEachDungeonWithItsLoadout adds to its own.
        return Type("press PressPlayDungeon " + dungeon, "press PressPlayDungeon " + dungeon, "wait 1.2");
    }

    [Fact]
    public void SettingsAreSavedAndComeBackAfterARestart()
    {
        Start();
        // Each value takes effect when its Change handler is pressed after it; the numbers in the
        // names pick one copy of each control, and later checks show the value reaches the other
        // copies.
        Type("set SoundFXSlider1 0.25", "press SoundFXSlider1Change",
            "set AmbientSoundSlider3 0.5", "press AmbientFXSlider3Change",
            "set MusicSlider2 0.75", "press MusicFXSlider2Change",
            "set isFullScreenToogler2 true", "press FullScreenChange2",
            "press SetLanguage 1");
        // Fullscreen is switched off by hand, so the true seen after the restart can only come
        // from the saved toggle.
        Screen.fullScreen = false;

        Start();
        // Language 1, chosen before the restart, shows the menu in Portuguese.
        Assert.Contains("ButtonNewGame \"Novo Jogo\"", Type("show"));
        // One sound effects volume reaches both the menu click and the attack sounds; ambient
        // reaches the lava loop and music the boss music.
        Assert.Equal(0.25f, manager.clickNormalAudio.volume);
        Assert.Equal(0.25f, manager.playerMeleeAttackAudio[2].volume);
        Assert.Equal(0.5f, manager.lavaAmbientAudio.volume);
        Assert.Equal(0.75f, manager.bossLevelMusic.volume);
        Assert.True(Screen.fullScreen);

        // The main menu's options panel opens with every copy of each control set from the saves.
        Assert.Contains("OptionsGameMenu", Type("press PressSettings", "show"));
        // All three copies of the sound slider must show the saved 0.25.
        foreach (var slider in new[] { manager.SoundFXSlider1, manager.SoundFXSlider2, manager.SoundFXSlider3 })
        {
            Assert.Equal(0.25f, slider.GetComponent<Slider>().value);
        }
        Assert.Equal(0.5f, manager.AmbientSoundSlider1.GetComponent<Slider>().value);
        Assert.Equal(0.75f, manager.MusicSlider3.GetComponent<Slider>().value);
        Assert.True(manager.isFullScreenToogler1.GetComponent<Toggle>().isOn);
        Assert.True(manager.isFullScreenToogler3.GetComponent<Toggle>().isOn);
        // Pressing settings plays the click sound.
        Assert.True(manager.clickNormalAudio.isPlaying);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheLanguageSwitchesTheMenuAndTheTextsBuiltAfterwards()
    {
        Start();
        // With no language saved the menu is in English and nothing is saved for it.
        Assert.Contains("ButtonNewGame \"New Game\"", Type("show"));
        // The language tag is only written once a language is chosen.
        Assert.False(ES2.Exists("main.txt?tag=language"));

        var spanish = Type("press SetLanguage 2", "press MouseHoverBoost 0", "show");
        Assert.Contains("ButtonExit \"Salir\"", spanish);
        Assert.Contains("StartBoostTooltipPanel \"Derrota Baal para desbloquear un Booster inicial\"", spanish);
        // The intro button's text is reached as child 2 of the panel, then its child 0.
        Assert.Equal("Comenzar", TextOf(manager.IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject));

        // Back to English: the intro panel's button, which the run set-up writes only in Portuguese
        // and Spanish, says Start again.
        Type("press SetLanguage 0");
        Assert.Equal("Start", TextOf(manager.IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject));
        Assert.Equal("Continue", LabelOf(manager.ButtonContinue));
        // Choosing English saves 0, where the start had nothing saved.
        Assert.Equal(0, ES2.Load<int>("main.txt?tag=language"));
        Assert.Equal(0, manager.GetLanguage());
    }

    [Fact]
    public void TooltipsAndHintsShowAndHide()
    {
        // Clearing dungeon 2 unlocks boost 1, so hovering it shows its bonus and not an unlock
        // hint such as boost 0 gives.
        Cleared(2);
        Start();
        Assert.Contains("StartBoostTooltipPanel \"+1 Loadout point\nStarts with +1 HP\"", Type("press MouseHoverBoost 1", "show"));
        // Each hover command pairs with a stop command, after which the panel's name must be gone
        // from the show output.
        Assert.DoesNotContain("StartBoostTooltipPanel", Type("press MouseStopHoverBoost", "show"));

        Assert.Contains("IconTooltipShow \"Charge Attack available\"", Type("press MouseOverIconShowPower 2", "show"));
        Assert.DoesNotContain("IconTooltipShow", Type("press MouseStopIconShowPower", "show"));

        Assert.Contains("HintsForJumpKiller", Type("press MouseHoverSkill 17", "show"));
        Assert.DoesNotContain("HintsForJumpKiller", Type("press MouseStopHoverSkill", "show"));

        Assert.Contains("Tutorial2WeaponsHints", Type("press OnPressDownHintTutorial2", "show"));
        Assert.DoesNotContain("Tutorial2WeaponsHints", Type("press OnPressUpHintTutorial2", "show"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CheatsGiveGrenadesAndHealth()
    {
        Start();
        // The cheat is pressed inside a training run; the grenade count is the Text of the
        // button's second child.
        Type("press PressPlayTraining", "press CheatHEButton");
        Assert.Equal("100", TextOf(manager.ButtonExplosiveGrenade.transform.GetChild(1).gameObject));

        scene.Player.healthPoints = 1;
        // The health cheat fills to the maximum: 1 becomes 3.
        Assert.Contains("hearts: ♥♥♥", Type("press CheatHealthButton", "show"));
        Assert.Equal(3, scene.Player.healthPoints);
    }

    [Fact]
    public void TrainingIsRecommendedOnceBeforeTheFirstRun()
    {
        Start();
        // The first press records no choice (0) and shows no fader; only the second commits
        // dungeon 2.
        var first = Type("press PressPlayDungeon 2", "show");
        Assert.Contains("RecommendTrainingPanel", first);
        Assert.DoesNotContain("RetryFader", first);
        Assert.Equal(0, manager.GetDungeonChoosen());

        var second = Type("press PressPlayDungeon 2", "show");
        Assert.DoesNotContain("RecommendTrainingPanel", second);
        Assert.Contains("RetryFader", second);
        Assert.Equal(2, manager.GetDungeonChoosen());

        // Once training has been pressed, the recommendation is never made.
        Start();
        Assert.DoesNotContain("RecommendTrainingPanel", Type("press PressPlayTraining", "press PressPlayDungeon 0", "show"));
    }

    [Fact]
    public void TheLoadoutSpendsPointsOnPacksWithTheClearedDungeonsBoosts()
    {
        Cleared(1, 3, 4);
        Start();
        // 3 points, +1 for dungeon 1 and +1 for dungeon 3; dungeon 4 gives no loadout point.
        Type("press PressPlayDungeon 0", "press PressPlayDungeon 0");
        // 3 + 1 + 1 = 5 points, shown inside the orange colour tag; with nothing bought, the
        // Decrease button of pack 1 is off.
        Assert.Equal("Remaining points: <color=#FF7900FF>5</color>", TextOf(manager.RemainingLoadoutPointsShow));
        Assert.False(manager.DecreaseLoadoutButtons[1].GetComponent<Button>().interactable);

        // Five presses spend the five points: pack 1 twice and packs 2, 3 and 0 once each.
        Type("press PressIncreasePack 1", "press PressIncreasePack 1", "press PressIncreasePack 2",
            "press PressIncreasePack 3", "press PressIncreasePack 0");
        Assert.Equal("Remaining points: <color=#FF7900FF>0</color>", TextOf(manager.RemainingLoadoutPointsShow));
        Assert.Equal("2", TextOf(manager.numberOfKnivesLoadoutShow));
        // Pack 1 holds knives, 3 a point: two points give 6.
        Assert.Equal("6", TextOf(manager.ButtonKnives.transform.GetChild(1).gameObject));
        Assert.Equal("3", TextOf(manager.ButtonCrossbow.transform.GetChild(1).gameObject));
        Assert.Equal("1", TextOf(manager.ButtonStunGrenade.transform.GetChild(1).gameObject));
        // At zero points every Increase button is off and every Decrease button on.
        Assert.All(manager.IncreaseLoadoutButtons, b => Assert.False(b.GetComponent<Button>().interactable));
        Assert.All(manager.DecreaseLoadoutButtons, b => Assert.True(b.GetComponent<Button>().interactable));

        // A point given back opens every Increase button again.
        Type("press PressDecreasePack 1");
        Assert.Equal("3", TextOf(manager.ButtonKnives.transform.GetChild(1).gameObject));
        Assert.All(manager.IncreaseLoadoutButtons, b => Assert.True(b.GetComponent<Button>().interactable));

        // A new run from the menu starts again with no packs.
        Type("press PressPlayDungeon 1");
        // The knife pack count is back to 0 and the points to the full 5.
        Assert.Equal("0", TextOf(manager.numberOfKnivesLoadoutShow));
        Assert.Equal("Remaining points: <color=#FF7900FF>5</color>", TextOf(manager.RemainingLoadoutPointsShow));
    }

    [Fact]
    public void TheSoundPickersTakeOneOfTheirNumberedSourcesAndTheMusicFadesOut()
    {
        Start();
        // 200 draws make it very likely each footstep appears; the distinct results must be
        // exactly the four sources, compared by name.
        var footsteps = Enumerable.Range(0, 200).Select(_ => manager.GetFootStepAudio()).Distinct().ToList();
        Assert.Equal(new[] { manager.footstep1Audio, manager.footstep2Audio, manager.footstep3Audio, manager.footstep4Audio }.OrderBy(a => a.name),
            footsteps.OrderBy(a => a.name));
        var impacts = Enumerable.Range(0, 200).Select(_ => manager.GetProjectileImpactForKnive()).Distinct().Count();
        // Knife impacts come from five sources; the charge, knife throw and shield-hit pickers
        // draw from two each.
        Assert.Equal(5, impacts);
        Assert.Equal(2, Enumerable.Range(0, 100).Select(_ => manager.ChargeAudio()).Distinct().Count());
        Assert.Equal(2, Enumerable.Range(0, 100).Select(_ => manager.KniveThrowAudio()).Distinct().Count());
        Assert.Equal(2, Enumerable.Range(0, 100).Select(_ => manager.GetHitShieldProjectile()).Distinct().Count());

        // The music fades to silence, stops and keeps the volume of the options for its next play.
        Type("set MusicSlider1 0.8", "press MusicFXSlider1Change");
        manager.normalLevelsMusic.Play();
        // FadeOut is a coroutine; a quarter of a second into its 0.5 the volume sits between 0.3
        // and 0.5, a share of the 0.8 set above.
        manager.StartCoroutine(manager.FadeOut(manager.normalLevelsMusic, 0.5f));
        Type("wait 0.25");
        Assert.True(manager.normalLevelsMusic.isPlaying);
        Assert.InRange(manager.normalLevelsMusic.volume, 0.3f, 0.5f);
        Type("wait 0.5");
        Assert.False(manager.normalLevelsMusic.isPlaying);
        // Once the fade ends, the source is stopped and its volume put back to 0.8 for its next
        // play.
        Assert.Equal(0.8f, manager.normalLevelsMusic.volume);
    }

    [Theory]
    [InlineData(0, "Baal")]
    [InlineData(1, "Malphas")]
    [InlineData(2, "The Devil")]
    [InlineData(3, "Lilith")]
    public void ARunStartsInEachDungeonWithItsLoadout(int dungeon, string boss)
    {
        Start();
        // Both outputs are joined so one set of checks covers the intro, the loadout and the level
        // 1 heading.
        var intro = StartRun(dungeon) + Type("press PressIncreasePack 1", "show");
        Assert.Contains("IntroDungeonInfo", intro);
        Assert.Contains("LoadoutPanel", intro);
        Assert.Contains("CurrentLevelShow \"Level 1\"", intro);
        // The goal line names each dungeon's boss, paired in the InlineData above.
        Assert.Equal("Reach level 23 and defeat " + boss + ".", TextOf(manager.IntroDungeonInfo.transform.GetChild(1).gameObject));

        var level1 = Type("press PressStartDungeon", "wait 0.5", "show");
        Assert.DoesNotContain("IntroDungeonInfo", level1);
        Assert.DoesNotContain("LoadoutPanel", level1);
        Assert.Contains("GameplayUIHolder", level1);
        Assert.DoesNotContain("ButtonNewGame", level1);
        Assert.Contains("hearts: ♥♥♥", level1);
        // The one pack 1 point bought gives the run 3 knives.
        Assert.Equal("3", TextOf(manager.ButtonKnives.transform.GetChild(1).gameObject));
        // Every spawned enemy is of a kind in the chosen dungeon's list.
        Assert.All(scene.Enemies.Where(e => e.hasSpawn), e => Assert.Contains(e.typeOfCharacter, manager.GetDungeonEnemies()));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GoingDownALevelEarnsAnExperiencePointAndTheMusicFollowsTheLevel()
    {
        Start();
        StartRun(0);
        Type("press PressStartDungeon", "wait 0.5");

        // What Character does when the player takes the stairs.
        manager.SetBlackFaderGenerateNewDungeon();
        // A bit over a second builds level 2, lifts the black fader and earns 1 XP.
        var level2 = Type("wait 1.1", "show");
        Assert.Contains("CurrentLevelShow \"Level 2\"", level2);
        Assert.DoesNotContain("BlackFader", level2);
        Assert.Equal("XP: 1", TextOf(manager.experiencePointsShow));
        Assert.False(manager.normalLevelsMusic.isPlaying);

        manager.SetBlackFaderGenerateNewDungeon();
        Type("wait 1.1");
        Assert.Equal(3, manager.GetCurrentDungeonLevel());
        // Normal music is off on level 2 and plays on level 3.
        Assert.True(manager.normalLevelsMusic.isPlaying);
        Assert.Equal("XP: 2", TextOf(manager.experiencePointsShow));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASkillIsLearnedWithTheExperienceOfTheBoosts()
    {
        Cleared(3, 4);
        Start();
        StartRun(1);
        // Clearing dungeons 3 and 4 gives 2 XP at the run's start.
        Assert.Equal("XP: 2", TextOf(manager.experiencePointsShow));

        // Learning skill 8 spends the 2 XP it costs, swaps its button to longJumpSprites[1] and
        // hides its learn button.
        Type("press PressSKills", "press PressButtonTypeOfSkill 1", "press SelectSkill 8", "press PressLearnSkill");
        Assert.Equal("XP: 0", TextOf(manager.experiencePointsShow));
        Assert.Equal("2 XP", TextOf(manager.skillCostShows[8]));
        Assert.Same(manager.longJumpSprites[1], manager.skillListButtons[8].GetComponent<Image>().sprite);
        Assert.False(manager.buttonLearnSkills[8].activeSelf);

        // Without XP the next skill is refused with a message in the language chosen.
        Type("press SetLanguage 1", "press SelectSkill 6", "press PressLearnSkill");
        // The refusal is shown in Portuguese, and skill 6 keeps its unlearned sprite,
        // chargeSprites[0].
        Assert.Equal("Pontos de Experiência insuficientes (XP)", TextOf(manager.SkillPanelInfoText));
        Assert.Same(manager.chargeSprites[0], manager.skillListButtons[6].GetComponent<Image>().sprite);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AfterDeathRetryStartsAgainAndReturnToMenuLeavesTheRun()
    {
        Start();
        StartRun(2);
        Type("press PressStartDungeon", "wait 0.5");
        manager.SetBlackFaderGenerateNewDungeon();
        Type("wait 1.1");

        // Retry returns to level 1 of the same dungeon with its intro, and the XP earned on the
        // stairs is lost.
        var retried = Type("press Retry", "wait 1.2", "show");
        Assert.Contains("CurrentLevelShow \"Level 1\"", retried);
        Assert.Contains("IntroDungeonInfo", retried);
        Assert.Equal("XP: 0", TextOf(manager.experiencePointsShow));
        Assert.Equal(2, manager.GetDungeonChoosen());

        Type("press PressStartDungeon", "wait 0.5");
        // Back at the menu, the gameplay UI is hidden, the lava ambience stops and every spawned
        // enemy is gone.
        var menu = Type("press ReturnToMenu", "wait 1.2", "show");
        Assert.Contains("ButtonNewGame \"New Game\"", menu);
        Assert.Contains("GameNameHolder", menu);
        Assert.DoesNotContain("GameplayUIHolder", menu);
        Assert.DoesNotContain("CurrentLevelShow", menu);
        Assert.DoesNotContain("RetryFader", menu);
        Assert.False(manager.lavaAmbientAudio.isPlaying);
        Assert.DoesNotContain(scene.Enemies, e => e.hasSpawn);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AContinuedRunRetriedAfterDeathHasTheBoostsAndNoBossBarLeft()
    {
        // Clearing dungeon 1 gives the retried run 3 + 1 = 4 loadout points.
        Cleared(1);
        Start();
        StartRun(0);
        Type("press PressStartDungeon", "wait 0.5", "press PressSaveAndQuitToMenu", "wait 2");
        Start();

        // The bar of the dungeon 4 boss, left up by an earlier fight, goes with the continue and the retry.
        manager.SetBoss4Health(14);
        Type("press PressContinueButton", "wait 1.5");
        Assert.False(manager.Boss4HealthHolder.activeSelf);
        manager.SetBoss4Health(14);
        scene.Player.healthPoints = 1;
        // One health and one hit of 1 end the run, so the lose panel's Retry can be pressed.
        scene.Player.GetHitFrom(scene.Enemies.First(e => e.hasSpawn).gameObject, 1, 2);
        Assert.Contains("LosePanel", Type("wait 2", "show"));

        Type("press Retry", "wait 1.2");
        Assert.Equal("Remaining points: <color=#FF7900FF>4</color>", TextOf(manager.RemainingLoadoutPointsShow));
        Assert.False(manager.Boss4HealthHolder.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheWinPanelLeadsBackToTheMenuAndTheNextRunHasTheBoost()
    {
        Start();
        StartRun(0);
        Type("press PressStartDungeon", "wait 0.5");

        // SetEnding finishes the run; after 3.1 s the win panel names the boss and the clear is
        // saved.
        var won = Type("press SetEnding", "wait 3.1", "show");
        Assert.Contains("WinPanel \"Baal is dead, you returned home as a hero.\" \"V I C T O R Y\"", won);
        Assert.True(ES2.Load<bool>("main.txt?tag=hasDungeon1Done"));

        Assert.Contains("ButtonNewGame", Type("press ContinueAfterWin", "wait 1.2", "show"));
        Type("press PressPlayDungeon 1");
        // The next run counts the dungeon 1 boost: 4 points.
        Assert.Equal("Remaining points: <color=#FF7900FF>4</color>", TextOf(manager.RemainingLoadoutPointsShow));
        Assert.Empty(Host.Errors);
    }
}
