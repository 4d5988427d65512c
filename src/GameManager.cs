/*
 * Holds the scene references and the run state for menus, dungeons, skills, loadout, tutorials and
 * audio, and hands that state to other components through getters and public properties. Awake
 * caps the frame rate, finds the GameGenerator by its "generator" tag and seeds ranges and prices
 * through SetValues. It then reads settings, achievement flags and lifetime counters from ES2 tags
 * in main.txt, creating most missing tags with a default, and last writes the menu labels through
 * TranslateGame. Going down a level starts at SetBlackFaderGenerateNewDungeon: the black fader
 * tweens in, and its coroutine raises the level, switches music, adds an experience point, has the
 * generator clear and rebuild the dungeon, then tweens the fader out and starts the level timer.
 * The sound pickers at the end return one of several numbered AudioSources at random for callers
 * to play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class GameManager : MonoBehaviour
{
    #region -------------------- Public --------------------

    public bool isSignedIn;
        
    // game generator
    private GameGenerator gameGenerator;

    // player1
    public GameObject Player1;
    public GameObject[] playerHealthHearts;
    public Sprite[] spritesHearts;
    
    // titles
    public GameObject backgroundImage;
    /// <summary>
    /// Full-screen image for level transitions: it is reset to alpha 0, activated, tweened to 1,
    /// tweened back to 0 and then deactivated.
    /// </summary>
    public GameObject BlackFader;
    public GameObject RetryFader;
    public GameObject GameNameHolder;
    public GameObject ButtonNewGame;
    /// <summary>
    /// Awake makes this button interactable, with fully opaque text, only when the saved
    /// hasSavedGame flag is true; otherwise the text is greyed to alpha 128/255.
    /// </summary>
    public GameObject ButtonContinue;
    public GameObject ButtonTutorial;
    public GameObject ButtonOptionsMenu;
    public GameObject ButtonExit;
    public GameObject CompanyName;
    public GameObject ExitPanel;
    public GameObject NewGamePanel;
    public GameObject RecommendTrainingPanel;

    // dungeon
    public GameObject Dungeon1Panel;
    public GameObject Dungeon2Panel;
    public GameObject Dungeon3Panel;
    public GameObject Dungeon4Panel;
    public GameObject ButtonBackDungeons;
    public GameObject ButtonPlayDungeons;
    public GameObject Dungeon1Victory;
    public GameObject Dungeon2Victory;
    public GameObject Dungeon3Victory;
    public GameObject Dungeon4Victory;
    public GameObject Dungeon1BestScore;
    public GameObject Dungeon2BestScore;
    public GameObject Dungeon3BestScore;
    public GameObject Dungeon4BestScore;
    public GameObject StartBoostTooltipPanel;
    /// <summary>
    /// TranslateGame reaches this panel's start-button label through child 2 and then that child's
    /// child 0, so the order of its children must stay as it is.
    /// </summary>
    public GameObject IntroDungeonInfo;
    /// <summary>
    /// Rewritten with the new level number, in the current language, each time a level is
    /// generated.
    /// </summary>
    public GameObject CurrentLevelShow;
    
    // button selected show
    public GameObject GameplayUIHolder;
    public GameObject Boss1HealthHolder;
    public GameObject Boss2HealthHolder;
    public GameObject Boss3HealthHolder;
    public GameObject Boss4HealthHolder;
    public GameObject ButtonSelected;
    public GameObject ButtonJump;
    public GameObject ButtonKnives;
    public GameObject ButtonCrossbow;
    public GameObject ButtonExplosiveGrenade;
    public GameObject ButtonStunGrenade;
    public GameObject ChestInfoText;

    // training skills
    public GameObject ButtonPause;
    public GameObject ButtonSkills;
    public GameObject SkillsPanel;
    public GameObject HintsForCharge;
    public GameObject HintsForSmashing;
    public GameObject HintsForDemonKiller;
    public GameObject HintsForJumpKiller;
    public GameObject RechargePanel;
    public GameObject BasicPanel;
    public GameObject BasicScrollPanel;
    public GameObject SpecialPanel;
    /// <summary>
    /// RefreshSkillPanel reads skillListPrice with the same index as this array, so it must not
    /// hold more than the 19 entries that skillListPrice has.
    /// </summary>
    public GameObject[] skillCostShows;
    public GameObject buttonRecharge;
    public GameObject buttonBasic;
    public GameObject buttonSpecial;
    /// <summary>
    /// Shows "XP: n"; both RefreshSkillPanel and the level-transition coroutine rewrite it from
    /// currentExperiencePoints.
    /// </summary>
    public GameObject experiencePointsShow;
    public GameObject[] buttonLearnSkills;
    public GameObject SkillPanelInfoText;
    
    // Lose Panel
    public GameObject LosePanel;
    public GameObject LoseImageDeath;

    // Win Panel
    public GameObject WinPanel;

    // options 
    public GameObject OptionsPanel;
    public GameObject OptionsPanelTraining;
    public GameObject OptionsGameMenu;

    // end of training panel
    public GameObject EndOfTrainingPanel;
    
    // loadout
    public GameObject LoadoutPanel;
    /// <summary>
    /// TranslateGame writes the remaining loadout points into this label inside a rich-text colour
    /// tag.
    /// </summary>
    public GameObject RemainingLoadoutPointsShow;
    public GameObject numberOfBoltsLoadoutShow;
    public GameObject numberOfKnivesLoadoutShow;
    public GameObject numberOfHELoadoutShow;
    public GameObject numberOfFlashLoadoutShow;
    public GameObject[] IncreaseLoadoutButtons;
    public GameObject[] DecreaseLoadoutButtons;

    /// <summary>
    /// Read by other components through GetHasPanelOpen.
    /// </summary>
    private bool hasPanelOpen;

    /// <summary>
    /// RefreshSkillPanel writes sprites into entries 6 to 18, so this array needs at least 19
    /// entries.
    /// </summary>
    public GameObject[] skillListButtons;

    // ranges and loadout
    private int crossbowRange;
    private int kniveThrowingRange;
    private int jumpRange;
    private int maxLoadoutPoints;
    /// <summary>
    /// Only read into the loadout label when TranslateGame runs. When Awake calls it, this is still
    /// the int default 0, because SetValues leaves it unset, so the label reads 0 until it is
    /// rewritten.
    /// </summary>
    private int remainingLoadoutPoints;
    private int[] iconsShow;
    /// <summary>
    /// Nineteen prices indexed by skill number. RefreshSkillPanel prints entry i under
    /// skillCostShows[i], for example "2 XP" for index 5.
    /// </summary>
    private int[] skillListPrice;

    #region --------------- Skills List ---------------

    public GameObject MagicShieldCooldownShow;

    public GameObject ChargeIconShow;
    public GameObject StunOnLandIconShow;
    public GameObject LifeStealIconShow;
    public GameObject ArcAttackIconShow;
    public GameObject JumpKillerIconShow;
    public GameObject UnstoppableBoltIconShow;

    public GameObject IconTooltipShow;

    #endregion
    #region --------------- Tutorials ---------------

    public GameObject Tutorial1;
    public GameObject Tutorial1Hints;
    public GameObject Tutorial2Weapons;
    public GameObject Tutorial2WeaponsHints;
    
    // check marks
    public GameObject Tutorial1FrontalAttacksLeft;
    public GameObject Tutorial1SideAttackLeft;
    public GameObject Tutorial1DoubleAttackLeft;
    public GameObject Tutorial2Crossbow;
    public GameObject Tutorial2Knives;
    public GameObject Tutorial2HolyGrenade;
    public GameObject Tutorial2StunGrenade;
    public GameObject Tutorial2Jump;

    public GameObject newScoreShow1;
    public GameObject bestScoreShow1;
    public GameObject newScoreShow2;
    public GameObject bestScoreShow2;

    public Sprite[] CheckMarkSprites;

    // training variables
    public int dummyFrontalHit;
    /// <summary>
    /// Tutorial progress counters. They are public fields, so any component that holds this
    /// GameManager can change them directly.
    /// </summary>
    public int dummySideHit;
    public int dummyDoubleAttack;
    public int tutcrossbowHits;
    public int tutknivesHits;
    public int tutholyGrenadesUse;
    public int tutstunGrenadesUse;
    public int tutjump;

    /// <summary>
    /// Returned by IsTrainingDungeon.
    /// </summary>
    private bool isTraining;
    public int trainingDungeonNumber;

    #endregion


    // selected options from menu 
    private int dungeonChoosen;
    /// <summary>
    /// Raised by one before each new level is built and passed to GenerateNewDungeon together with
    /// dungeonChoosen. Music changes at the values 3, 14 and 23.
    /// </summary>
    private int currentDungeonLevel;

    // enemy kinds of the chosen dungeon and its boss, set by SetDungeon1Enemies..SetDungeon4Enemies
    private int[] dungeonEnemies;
    private int dungeonBoss;
    
    // show which ability is selected to activate
    private int abilityNumberSelected;
    
    
    // based on the training
    private int jumpCooldown;
    private int magicShieldCooldown;
    private int numberOfGrenadesHE;
    private int numberOfKnives;
    private int numberOfBolts;
    private int numberOfGrenadesStun;

    // skills menu
    private int currentSelectedSkill;
    /// <summary>
    /// Gains one for each level reached in the transition coroutine and is shown as "XP: n".
    /// </summary>
    private int currentExperiencePoints;
    
    // loadout
    private int numberOfBoltsLoadout;
    private int numberOfKniveLoadout;
    private int numberOfHELoadout;
    private int numberOfFlashLoadout;
    
    // player skills
    private bool hasChargeAttack;
    /// <summary>
    /// Together with hasChargeAttack above, these are the one-time skills. RefreshSkillPanel maps
    /// them to skillListButtons 6 to 18 in this order: charge 6, knife training 7, long jump 8,
    /// smashing jump 9, unstoppable bolt 10, shield 11, endurance 12, demon slayer 13, holy shield
    /// 14, demon killer 15, angel wings 16, jump kill 17, angel shield 18.
    /// </summary>
    private bool hasKniveTraining;
    private bool hasSmashingJump;
    private bool hasLongJump;
    private bool hasUnstoppableBolt;
    private bool hasShield;
    private bool hasEndurance;
    private bool hasDemonSlayer;
    private bool hasHolyShield;
    private bool hasDemonKiller;
    private bool hasAngelsWings;
    private bool hasJumpKill;
    private bool hasAngelShield;
    
    // victory show
    public Sprite[] victorySprites;
    
    // skillSprites
    public Sprite[] chargeSprites;
    /// <summary>
    /// Each skill sprite array, chargeSprites included, needs at least two entries:
    /// RefreshSkillPanel uses index 0 before the skill is learned and index 1 after.
    /// </summary>
    public Sprite[] kniveTrainingSprites;
    public Sprite[] longJumpSprites;
    public Sprite[] smashingLandingSprites;
    public Sprite[] unstopableBoltSprite;
    public Sprite[] shieldSprites;
    public Sprite[] staminaSprites;
    public Sprite[] demonSlayerSprites;
    public Sprite[] holyShieldSprites;
    public Sprite[] demonKillerSprites;
    public Sprite[] angelWingsSprites;
    public Sprite[] jumpKillerSprites;
    public Sprite[] angelShieldSprites;

    public GameObject[] PlayerMessageTexts;
    
    //    toogles
    public GameObject isFullScreenToogler1;
    public GameObject isFullScreenToogler2;
    public GameObject isFullScreenToogler3;

    // sliders
    public GameObject SoundFXSlider1;
    public GameObject SoundFXSlider2;
    public GameObject SoundFXSlider3;
    public GameObject AmbientSoundSlider1;
    public GameObject AmbientSoundSlider2;
    public GameObject AmbientSoundSlider3;
    public GameObject MusicSlider1;
    public GameObject MusicSlider2;
    public GameObject MusicSlider3;

    #region ------------------- Audio ---------------------

    /// <summary>
    /// Played by SetLanguage before the labels change.
    /// </summary>
    public AudioSource clickNormalAudio;
    public AudioSource clickStartAudio;
    public AudioSource clickBackAudio;
    public AudioSource lavaAmbientAudio;
    /// <summary>
    /// The transition coroutine starts it on level 3 and stops it on level 14.
    /// </summary>
    public AudioSource normalLevelsMusic;
    /// <summary>
    /// Plays from level 14 until level 23, when the coroutine swaps it for the boss music.
    /// </summary>
    public AudioSource hardLevelsMusic;
    public AudioSource bossLevelMusic;
    public AudioSource jumpAudio;
    public AudioSource getEquipmentSkillAudio;
    public AudioSource stairsDownAudio;
    public AudioSource grenadeThrow;
    public AudioSource grenadeExplosion;
    public AudioSource grenadeFlash;
    public AudioSource fireballThrowAudio;
    public AudioSource fireballExplode1Audio;
    public AudioSource fireballExplode2Audio;
    public AudioSource demonJavelinAudio;
    public AudioSource fireFromGroundAudio;
    /// <summary>
    /// Footsteps 1 to 4 are each returned by GetFootStepAudio one time in four.
    /// </summary>
    public AudioSource footstep1Audio;
    public AudioSource footstep2Audio;
    public AudioSource footstep3Audio;
    public AudioSource footstep4Audio;
    public AudioSource angelShieldUpAudio;
    public AudioSource angelShieldDownAudio;
    /// <summary>
    /// Impacts 1 to 5 are picked at random by GetProjectileImpact, which knife hits also go
    /// through.
    /// </summary>
    public AudioSource projectileImpact1Audio;
    public AudioSource projectileImpact2Audio;
    public AudioSource projectileImpact3Audio;
    public AudioSource projectileImpact4Audio;
    public AudioSource projectileImpact5Audio;
    public AudioSource dummyHitAudio;
    public AudioSource boltShotAudio;
    /// <summary>
    /// The two shield-hit sounds are each returned by GetHitShieldProjectile half of the time.
    /// </summary>
    public AudioSource projectileHitShield1;
    public AudioSource projectileHitShield2;
    /// <summary>
    /// KniveThrowAudio picks between the two throw sounds with equal chance.
    /// </summary>
    public AudioSource throwKnive1Audio;
    public AudioSource throwKnive2Audio;
    /// <summary>
    /// ChargeAudio picks between the two charge sounds with equal chance.
    /// </summary>
    public AudioSource charge1Audio;
    public AudioSource charge2Audio;
    public AudioSource bossDeathAudio;
    public AudioSource witchBossDeathAudio;
    public AudioSource HolyLightShieldAudio;
    public AudioSource HolyLightEndingAudio;
    public AudioSource[] demonsMeleeAttackAudio;
    public AudioSource[] playerMeleeAttackAudio;
    public AudioSource ChestOpenAudio;

    #endregion

    
    // achievements
    
    private bool hasDungeon1Done;
    /// <summary>
    /// Like hasDungeon1Done above, each dungeon flag is loaded in Awake when its tag exists.
    /// Otherwise false is saved and the field keeps its default false, which matches what was
    /// written.
    /// </summary>
    private bool hasDungeon2Done;
    private bool hasDungeon3Done;
    private bool hasDungeon4Done;
    private bool hasTutorial1Done;
    private bool hasTutorial2Done;
    private bool hasTutorial3Done;
    private bool hasTutorial4Done;

    /// <summary>
    /// Set true by DiedInTheSession and read through HasDiedInTheSession.
    /// </summary>
    private bool hasDiedInTheSession;
    public int dungeonWhereItDied { get; set; }

    /// <summary>
    /// Lifetime counters. Awake loads each one from main.txt, or saves 0 when its tag is missing.
    /// The setters are public, so other components can write them.
    /// </summary>
    public int demonsKilled { get; set; }
    public int witchesKilled { get; set; }
    public int holygrenadesUsed { get; set; }
    public int flashbangUsed { get; set; }
    public int jumpUsed { get; set; }
    public int timesTravel { get; set; }
    public int ninjaKills { get; set; }
    public int vampiric { get; set; }
    public int shieldBlocks { get; set; }
    public bool hasNotTakeDamage { get; set; }

    //language
    private int language;

    //Score
    private int bestScore1;
    /// <summary>
    /// Like bestScore1 above, these are written through SetBestScore1 to SetBestScore4. Awake only
    /// makes sure the score1 to score4 tags exist, with 0, and does not load them into these
    /// fields.
    /// </summary>
    private int bestScore2;
    private int bestScore3;
    private int bestScore4;
    private int currentScore;

    #endregion

    public bool GetHasPanelOpen()
    {
        return hasPanelOpen;
    }
    
    public bool IsTrainingDungeon()
    {
        return isTraining;
    }

    public int GetDungeonChoosen()
    {
        return dungeonChoosen;
    }

    public int GetCurrentDungeonLevel()
    {
        return currentDungeonLevel;
    }

    /// <summary>
    /// Returns the array itself, not a copy, so a caller that changes its elements changes the
    /// current dungeon's enemy list. It is null until an enemy list has been assigned.
    /// </summary>
    public int[] GetDungeonEnemies()
    {
        return dungeonEnemies;
    }

    public int GetDungeonBoss()
    {
        return dungeonBoss;
    }

    public bool hasAbilitySelected { get; set; }

    public int GetAbilitySelected()
    {
        return abilityNumberSelected;
    }

    public bool isFirstTimeJump { get; set; }
    public int GetMagicShieldCooldown()
    {
        return magicShieldCooldown;
    }
    public bool HasChargeAttack()
    {
        return hasChargeAttack;
    }

    public bool HasKniveTraining()
    {
        return hasKniveTraining;
    }

    public bool HasSmashingJump()
    {
        return hasSmashingJump;
    }
    
    public bool HasUnstoppableBolt()
    {
        return hasUnstoppableBolt;
    }

    public bool HasShield()
    {
        return hasShield;
    }

    public bool HasDemonSlayer()
    {
        return hasDemonSlayer;
    }

    public bool HasHolyShield()
    {
        return hasHolyShield;
    }
    
    public bool HasDemonKiller()
    {
        return hasDemonKiller;
    }

    public bool HasAngelWings()
    {
        return hasAngelsWings;
    }

    public bool HasJumpKill()
    {
        return hasJumpKill;
    }
    public bool HasAngelShield()
    {
        return hasAngelShield;
    }

    public void DiedInTheSession()
    {
        hasDiedInTheSession = true;
    }

    public bool HasDiedInTheSession()
    {
        return hasDiedInTheSession;
    }

    public int GetLanguage()
    {
        return language;
    }

    #region ------- Scores -------

    /// <summary>
    /// Plain setters and getters. Nothing in this region saves the scores; Awake only creates their
    /// tags.
    /// </summary>
    public void SetBestScore1(int value)
    {
        bestScore1 = value;
    }

    public int GetBestScore1()
    {
        return bestScore1;
    }

    public void SetBestScore2(int value)
    {
        bestScore2 = value;
    }

    public int GetBestScore2()
    {
        return bestScore2;
    }

    public void SetBestScore3(int value)
    {
        bestScore3 = value;
    }

    public int GetBestScore3()
    {
        return bestScore3;
    }

    public void SetBestScore4(int value)
    {
        bestScore4 = value;
    }

    public int GetBestScore4()
    {
        return bestScore4;
    }
    public void SetCurrentScore(int newValue)
    {
        currentScore = newValue;
    }

    public int GetCurrentScore()
    {
        return currentScore;
    }
    #endregion

    /// <summary>
    /// Runs when the object loads. It reads settings and records from ES2's main.txt and creates
    /// each missing tag with a default, so the next launch takes the load branch. SetValues runs
    /// first; TranslateGame runs last because it writes labels that include the loadout points.
    /// </summary>
    private void Awake()
    {
        // Caps rendering at 60 frames per second.
        Application.targetFrameRate = 60;
        // If no active object carries the "generator" tag, FindGameObjectWithTag returns null and
        // the GetComponent call on it throws.
        gameGenerator = GameObject.FindGameObjectWithTag("generator").GetComponent<GameGenerator>();

        // Ranges and prices are set before anything below can read them.
        SetValues();
        
        // new game or continue button
        if (ES2.Exists("main.txt?tag=hasSavedGame"))
        {
            // The tag can exist and hold false, for example after the first launch saved false, so
            // its value is checked and not only its presence.
            if (ES2.Load<bool>("main.txt?tag=hasSavedGame"))
            {
                ButtonContinue.GetComponent<Button>().interactable = true;
                // Near-white, fully opaque text. The disabled branches keep the same colour and
                // drop the alpha to 128/255, about half.
                ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(240f / 255f, 240f / 255f, 240f / 255f, 255f / 255f);
            }
            else
            {
                ButtonContinue.GetComponent<Button>().interactable = false;
                ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(240f / 255f, 240f / 255f, 240f / 255f, 128f / 255f);
            }
        }
        else
        {
            // First launch: the tag is created as false, so later launches take the branch above.
            ES2.Save(false, "main.txt?tag=hasSavedGame");
            ButtonContinue.GetComponent<Button>().interactable = false;
            ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(240f / 255f, 240f / 255f, 240f / 255f, 128f / 255f);
        }
        
        // achievements
        
        if (ES2.Exists("main.txt?tag=hasDungeon1Done"))
        {
              // The flags and counters that follow use one pattern: load when the tag exists, else
              // save the default and leave the field at its matching default.
              hasDungeon1Done = ES2.Load<bool>("main.txt?tag=hasDungeon1Done");
        }
        else
        {
              ES2.Save(false, "main.txt?tag=hasDungeon1Done");
        }
        
        
        if (ES2.Exists("main.txt?tag=hasDungeon2Done"))
        {
              hasDungeon2Done = ES2.Load<bool>("main.txt?tag=hasDungeon2Done");
        }
        else
        {
              ES2.Save(false, "main.txt?tag=hasDungeon2Done");
        }
        
        
        if (ES2.Exists("main.txt?tag=hasDungeon3Done"))
        {
              hasDungeon3Done = ES2.Load<bool>("main.txt?tag=hasDungeon3Done");
        }
        else
        {
              ES2.Save(false, "main.txt?tag=hasDungeon3Done");
        }
        
        
        if (ES2.Exists("main.txt?tag=hasDungeon4Done"))
        {
              hasDungeon4Done = ES2.Load<bool>("main.txt?tag=hasDungeon4Done");
        }
        else
        {
              ES2.Save(false, "main.txt?tag=hasDungeon4Done");
        }

        if (!ES2.Exists("main.txt?tag=demonsKilled"))
        {
            ES2.Save(0, "main.txt?tag=demonsKilled");
        }
        else
        {
            demonsKilled = ES2.Load<int>("main.txt?tag=demonsKilled");
        }
        
        if (!ES2.Exists("main.txt?tag=witchesKilled"))
        {
            ES2.Save(0, "main.txt?tag=witchesKilled");
        }
        else
        {
            witchesKilled = ES2.Load<int>("main.txt?tag=witchesKilled");
        }
        
        if (!ES2.Exists("main.txt?tag=holygrenadesUsed"))
        {
            ES2.Save(0, "main.txt?tag=holygrenadesUsed");
        }
        else
        {
            holygrenadesUsed = ES2.Load<int>("main.txt?tag=holygrenadesUsed");
        }
        
        if (!ES2.Exists("main.txt?tag=flashbangUsed"))
        {
            ES2.Save(0, "main.txt?tag=flashbangUsed");
        }
        else
        {
            flashbangUsed = ES2.Load<int>("main.txt?tag=flashbangUsed");
        }
        
        if (!ES2.Exists("main.txt?tag=jumpUsed"))
        {
            ES2.Save(0, "main.txt?tag=jumpUsed");
        }
        else
        {
            jumpUsed = ES2.Load<int>("main.txt?tag=jumpUsed");
        }
        
        if (!ES2.Exists("main.txt?tag=timesTravel"))
        {
            ES2.Save(0, "main.txt?tag=timesTravel");
        }
        else
        {
            timesTravel = ES2.Load<int>("main.txt?tag=timesTravel");
        }
        
        if (!ES2.Exists("main.txt?tag=ninjaKills"))
        {
            ES2.Save(0, "main.txt?tag=ninjaKills");
        }
        else
        {
            ninjaKills = ES2.Load<int>("main.txt?tag=ninjaKills");
        }
        
        if (!ES2.Exists("main.txt?tag=vampiric"))
        {
            ES2.Save(0, "main.txt?tag=vampiric");
        }
        else
        {
            vampiric = ES2.Load<int>("main.txt?tag=vampiric");
        }
        
        if (!ES2.Exists("main.txt?tag=shieldBlocks"))
        {
            ES2.Save(0, "main.txt?tag=shieldBlocks");
        }
        else
        {
            shieldBlocks = ES2.Load<int>("main.txt?tag=shieldBlocks");
        }

        if (!ES2.Exists("main.txt?tag=isFullscreen"))
        {
            ES2.Save(false, "main.txt?tag=isFullscreen");
        }
        else
        {
            // The saved mode is applied only when the tag exists. On first launch false is written
            // but SetIsFullScreen is not called, so the screen mode is left as the player starts
            // with it.
            bool isFullscreen = ES2.Load<bool>("main.txt?tag=isFullscreen");
            SetIsFullScreen(isFullscreen);
        }
        
        // sound volume
        if (!ES2.Exists("main.txt?tag=soundFX"))
        {
            // Volumes default to 1. As with fullscreen, the matching Set...WithValue call only
            // runs when a saved value was found.
            ES2.Save(1f, "main.txt?tag=soundFX");
        }
        else
        {
            float soundValue = ES2.Load<float>("main.txt?tag=soundFX");
            SetSoundWithValue(soundValue);
        }
        
        if (!ES2.Exists("main.txt?tag=ambientFX"))
        {
            ES2.Save(1f, "main.txt?tag=ambientFX");
        }
        else
        {
            float ambientValue = ES2.Load<float>("main.txt?tag=ambientFX");
            SetAmbientWithValue(ambientValue);
        }
        
        if (!ES2.Exists("main.txt?tag=musicFX"))
        {
            ES2.Save(1f, "main.txt?tag=musicFX");
        }
        else
        {
            float musicValue = ES2.Load<float>("main.txt?tag=musicFX");
            SetMusicWithValue(musicValue);
        }
        
        // The score tags are only created here; their values are not loaded.
        if (!ES2.Exists("main.txt?tag=score1"))
        {
            ES2.Save(0, "main.txt?tag=score1");
        }
        
        if (!ES2.Exists("main.txt?tag=score2"))
        {
            ES2.Save(0, "main.txt?tag=score2");
        }
        
        if (!ES2.Exists("main.txt?tag=score3"))
        {
            ES2.Save(0, "main.txt?tag=score3");
        }
        
        if (!ES2.Exists("main.txt?tag=score4"))
        {
            ES2.Save(0, "main.txt?tag=score4");
        }
        
        // -1 reads the saved language. This runs last so the labels reflect it.
        TranslateGame(-1);
    }

    /// <summary>
    /// Menu button handler: plays the click, then sets and saves the language, so the choice
    /// survives restarts through the language tag.
    /// </summary>
    public void SetLanguage(int languageToSet)
    {
        // play audio click
        clickNormalAudio.Play();
        TranslateGame(languageToSet);
    }

    /// <summary>
    /// Starting values of the ranges, the icon slots and the skill prices. The loadout points are
    /// set by ResetLoadout when a run starts, once the saves are read.
    /// </summary>
    void SetValues()
    {
        // Ranges without their skills: Knife Training and the jump skills raise the last two in
        // PressKnives and PressJump.
        crossbowRange = 4;
        kniveThrowingRange = 2;
        jumpRange = 2;

        // One slot for each of the six places SetNewIconShow puts an icon; 0 is a free slot.
        iconsShow = new int[6];

        // XP price of skills 0 to 18, in the order of the cases of PressLearnSkill: the five
        // consumables, max health, then the one-time unlocks.
        skillListPrice = new int[] { 1, 1, 1, 1, 1, 2, 3, 2, 2, 3, 3, 2, 2, 3, 3, 4, 4, 4, 5 };
    }

    /// <summary>
    /// -1 takes the saved language, English when none was saved. Any other value is set and saved:
    /// 0 English, 1 Portuguese, 2 Spanish. The menu labels are then written in that language.
    /// </summary>
    void TranslateGame(int language)
    {
        // The parameter hides the field of the same name, so the field is reached through
        // this.language.
        if (language == -1)
        {
            if (ES2.Exists("main.txt?tag=language"))
            {
                this.language = ES2.Load<int>("main.txt?tag=language");
            }
            else
            {
                // Nothing is saved in this case, so the language tag stays absent until a language
                // is chosen.
                this.language = 0;
            }
        }
        else
        {
            this.language = language;
            ES2.Save(language, "main.txt?tag=language");
        }

        // A saved value outside 0 to 2 matches none of the three blocks and leaves the labels as
        // they were.
        if (this.language == 0)
        {
            ButtonNewGame.transform.GetChild(0).GetComponent<Text>().text = "New Game";
            ButtonContinue.transform.GetChild(0).GetComponent<Text>().text = "Continue";
            ButtonTutorial.transform.GetChild(0).GetComponent<Text>().text = "Training";
            ButtonOptionsMenu.transform.GetChild(0).GetComponent<Text>().text = "Options";
            ButtonExit.transform.GetChild(0).GetComponent<Text>().text = "Exit";
            ButtonBackDungeons.transform.GetChild(0).GetComponent<Text>().text = "Back";
            ButtonPlayDungeons.transform.GetChild(0).GetComponent<Text>().text = "Play";
            // The lookup goes child 2, then its child 0, and needs that hierarchy to stay as it
            // is.
            IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Start";
            // The number is put into the string at this moment and does not follow later changes
            // to remainingLoadoutPoints.
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Remaining points: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        }

        if (this.language == 1)
        {
            ButtonNewGame.transform.GetChild(0).GetComponent<Text>().text = "Novo Jogo";
            ButtonContinue.transform.GetChild(0).GetComponent<Text>().text = "Continuar";
            ButtonTutorial.transform.GetChild(0).GetComponent<Text>().text = "Treinamento";
            ButtonOptionsMenu.transform.GetChild(0).GetComponent<Text>().text = "Opções";
            ButtonExit.transform.GetChild(0).GetComponent<Text>().text = "Sair";
            ButtonBackDungeons.transform.GetChild(0).GetComponent<Text>().text = "Voltar";
            ButtonPlayDungeons.transform.GetChild(0).GetComponent<Text>().text = "Jogar";
            IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Pontos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        }

        if (this.language == 2)
        {
            ButtonNewGame.transform.GetChild(0).GetComponent<Text>().text = "Nuevo Juego";
            ButtonContinue.transform.GetChild(0).GetComponent<Text>().text = "Continuar";
            ButtonTutorial.transform.GetChild(0).GetComponent<Text>().text = "Entrenamiento";
            ButtonOptionsMenu.transform.GetChild(0).GetComponent<Text>().text = "Opciones";
            ButtonExit.transform.GetChild(0).GetComponent<Text>().text = "Salir";
            ButtonBackDungeons.transform.GetChild(0).GetComponent<Text>().text = "Volver";
            ButtonPlayDungeons.transform.GetChild(0).GetComponent<Text>().text = "Jugar";
            IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Puntos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        }
    }

    /// <summary>
    /// Fades the five main menu buttons in from transparent over 0.5 s, once they are active again.
    /// </summary>
    void FadeMainButtonsIn()
    {
        // Alpha is set to zero first, so each tween starts from invisible whatever colour the
        // button had before.
        ButtonNewGame.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        ButtonContinue.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        ButtonTutorial.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        ButtonOptionsMenu.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        ButtonExit.GetComponent<Image>().color = new Color32(255, 255, 255, 0);

        // Each button goes from alpha 0 to 1 over 0.5 s, all five in parallel.
        LeanTween.alpha(ButtonNewGame.GetComponent<RectTransform>(), 1, 0.5f);
        LeanTween.alpha(ButtonContinue.GetComponent<RectTransform>(), 1, 0.5f);
        LeanTween.alpha(ButtonTutorial.GetComponent<RectTransform>(), 1, 0.5f);
        LeanTween.alpha(ButtonOptionsMenu.GetComponent<RectTransform>(), 1, 0.5f);
        LeanTween.alpha(ButtonExit.GetComponent<RectTransform>(), 1, 0.5f);
    }

    /// <summary>
    /// value says whether the menu is up. Every caller enters play and passes false, which shows
    /// the gameplay UI that SavingAndQuit and SetEndingBackToCampaignMenu hide.
    /// </summary>
    void PutGameStuff(bool value)
    {
        GameplayUIHolder.SetActive(!value);
    }

    /// <summary>
    /// Redraws the skills panel: the XP, the price of each skill and, for the one-time skills 6 to
    /// 18, sprite 1 of the skill's list once it is learned and sprite 0 before.
    /// </summary>
    void RefreshSkillPanel()
    {
        experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;

        // skillListPrice is read with the same i, so a skillCostShows array longer than 19 would
        // throw an IndexOutOfRangeException.
        for (int i = 0; i < skillCostShows.Length; i++)
        {
            skillCostShows[i].GetComponent<Text>().text = skillListPrice[i] + " XP";
        }

        skillListButtons[6].GetComponent<Image>().sprite = chargeSprites[hasChargeAttack ? 1 : 0];
        skillListButtons[7].GetComponent<Image>().sprite = kniveTrainingSprites[hasKniveTraining ? 1 : 0];
        skillListButtons[8].GetComponent<Image>().sprite = longJumpSprites[hasLongJump ? 1 : 0];
        skillListButtons[9].GetComponent<Image>().sprite = smashingLandingSprites[hasSmashingJump ? 1 : 0];
        skillListButtons[10].GetComponent<Image>().sprite = unstopableBoltSprite[hasUnstoppableBolt ? 1 : 0];
        skillListButtons[11].GetComponent<Image>().sprite = shieldSprites[hasShield ? 1 : 0];
        skillListButtons[12].GetComponent<Image>().sprite = staminaSprites[hasEndurance ? 1 : 0];
        skillListButtons[13].GetComponent<Image>().sprite = demonSlayerSprites[hasDemonSlayer ? 1 : 0];
        skillListButtons[14].GetComponent<Image>().sprite = holyShieldSprites[hasHolyShield ? 1 : 0];
        skillListButtons[15].GetComponent<Image>().sprite = demonKillerSprites[hasDemonKiller ? 1 : 0];
        skillListButtons[16].GetComponent<Image>().sprite = angelWingsSprites[hasAngelsWings ? 1 : 0];
        skillListButtons[17].GetComponent<Image>().sprite = jumpKillerSprites[hasJumpKill ? 1 : 0];
        skillListButtons[18].GetComponent<Image>().sprite = angelShieldSprites[hasAngelShield ? 1 : 0];
    }

    /// <summary>
    /// Dungeon 1: slayers, sorcerers and crossbowers, and Baal (kind 6) on level 23.
    /// </summary>
    void SetDungeon1Enemies()
    {
        dungeonEnemies = new int[] { 1, 2, 3 };
        dungeonBoss = 6;
    }

    /// <summary>
    /// Dungeon 2: dungeon 1's enemies and the jumping kind 11, and Malphas (kind 7) on level 23.
    /// </summary>
    void SetDungeon2Enemies()
    {
        dungeonEnemies = new int[] { 1, 2, 3, 11 };
        dungeonBoss = 7;
    }

    /// <summary>
    /// Dungeon 3: dungeon 2's enemies and the corruptors that summon, and the Devil (kind 8) on
    /// level 23.
    /// </summary>
    void SetDungeon3Enemies()
    {
        dungeonEnemies = new int[] { 1, 2, 3, 4, 11 };
        dungeonBoss = 8;
    }

    /// <summary>
    /// Dungeon 4: dungeon 3's enemies and the harassers, and Lilith (kind 10) on level 23.
    /// </summary>
    void SetDungeon4Enemies()
    {
        dungeonEnemies = new int[] { 1, 2, 3, 4, 5, 11 };
        dungeonBoss = 10;
    }

    /// <summary>
    /// Called when the player takes the stairs of a campaign level: the next level is built behind
    /// the same 0.5 s black fade as the other transitions.
    /// </summary>
    public void SetBlackFaderGenerateNewDungeon()
    {
        // The fader is made fully transparent and then activated before the tween, so it always
        // fades in from 0, even if an earlier transition left it opaque.
        BlackFader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        BlackFader.SetActive(true);
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeOutSine);
        // The coroutine is started by its name as a string, so renaming
        // SetBlackFaderToGenerateNewDungeon needs this string changed to match.
        StartCoroutine("SetBlackFaderToGenerateNewDungeon");
    }

    IEnumerator SetBlackFaderToGenerateNewDungeon()
    {
        // Waits out the 0.5 s fade-in, so the rebuild happens behind a fully black screen.
        yield return new WaitForSeconds(0.5f);

        // Example: leaving level 2 makes this 3, which prints "Level 3" in English and starts the
        // normal music below.
        currentDungeonLevel++;
        // A language value outside 0 to 2 leaves the label as it was.
        if (language == 0)
            CurrentLevelShow.GetComponent<Text>().text = "Level " + currentDungeonLevel;
        if (language == 1)
            CurrentLevelShow.GetComponent<Text>().text = "Nível " + currentDungeonLevel;
        if (language == 2)
            CurrentLevelShow.GetComponent<Text>().text = "Nivel " + currentDungeonLevel;

        // The same music bands as SetBlackForLoadGame: normal from level 3, hard from 14, boss
        // from 23. Levels go up one at a time, so each track starts on the first level of its band.
        if (currentDungeonLevel == 3)
        {
            normalLevelsMusic.Play();
        }
        if (currentDungeonLevel == 14)
        {
            normalLevelsMusic.Stop();
            hardLevelsMusic.Play();
        }
        if (currentDungeonLevel == 23)
        {
            hardLevelsMusic.Stop();
            bossLevelMusic.Play();
        }

        // Each level reached earns one experience point.
        currentExperiencePoints++;
        // Same format as RefreshSkillPanel, so the two stay consistent.
        experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;

        // The enemies left on the level just cleared are taken away before the next one is built.
        gameGenerator.ResetAllNPC();
        gameGenerator.GenerateNewDungeon(dungeonChoosen, currentDungeonLevel);

        // The character is shown, its score state is reset and movement is re-enabled, all while
        // the screen is still black.
        Player1.GetComponent<Character>().ShowCharacter();
        Player1.GetComponent<Character>().ResetScoreStuff();
        gameGenerator.SetPlayerCanMove(true);

        // The 0.5 s wait matches the fade-out tween, so the fader is only deactivated once it is
        // invisible.
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 0, 0.5f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(0.5f);
        BlackFader.SetActive(false);
        // As after loading, the timer starts once the fade is over. It starts at 100, like the
        // hit and move scores ResetScoreStuff restores.
        gameGenerator.StartCountingDungeonTime(100);
    }

    /// <summary>
    /// Lowers the volume to zero over fadeTime seconds, stops the source and gives it back the
    /// volume it had, so the next Play is heard at the volume the options set.
    /// </summary>
    public IEnumerator FadeOut(AudioSource audioSource, float fadeTime)
    {
        // Each frame removes startVolume * deltaTime / fadeTime. Example: startVolume 0.8,
        // fadeTime 2 and deltaTime 1/60 remove about 0.0067 a frame, reaching 0 after about 120
        // frames, that is 2 s.
        float startVolume = audioSource.volume;

        // With a start volume of 0 the loop never runs and the source stops at once. A fadeTime of
        // 0 makes the float step infinite, which ends the fade after one frame.
        while (audioSource.volume > 0)
        {
            audioSource.volume -= startVolume * Time.deltaTime / fadeTime;
            yield return null;
        }

        audioSource.Stop();
        audioSource.volume = startVolume;
    }

    // The sound pickers below return one of their numbered sources at random. Random.Range with
    // ints excludes the maximum, so Range(0, 2) yields 0 or 1.

    public AudioSource ChargeAudio()
    {
        // Range(0, 2) yields 0 or 1, so each charge sound is picked half of the time.
        int random = Random.Range(0, 2);
        if (random == 0)
            return charge1Audio;
        return charge2Audio;
    }

    public AudioSource GetFootStepAudio()
    {
        // Four equally likely values from 0 to 3; the value 3 falls through to footstep 4.
        int random = Random.Range(0, 4);
        if (random == 0)
            return footstep1Audio;
        if (random == 1)
            return footstep2Audio;
        if (random == 2)
            return footstep3Audio;
        return footstep4Audio;
    }

    public AudioSource GetHitShieldProjectile()
    {
        // 0 picks the first shield-hit sound and 1 falls through to the second.
        int random = Random.Range(0, 2);
        if (random == 0)
            return projectileHitShield1;
        return projectileHitShield2;
    }

    public AudioSource GetProjectileImpact()
    {
        // Five equally likely values from 0 to 4; the value 4 falls through to the fifth impact
        // sound.
        int random = Random.Range(0, 5);
        if (random == 0)
            return projectileImpact1Audio;
        if (random == 1)
            return projectileImpact2Audio;
        if (random == 2)
            return projectileImpact3Audio;
        if (random == 3)
            return projectileImpact4Audio;
        return projectileImpact5Audio;
    }

    /// <summary>
    /// A knife hitting uses the same five impact sounds as the other projectiles.
    /// </summary>
    public AudioSource GetProjectileImpactForKnive()
    {
        return GetProjectileImpact();
    }

    public AudioSource KniveThrowAudio()
    {
        // 0 picks the first throw sound and 1 falls through to the second.
        int random = Random.Range(0, 2);
        if (random == 0)
            return throwKnive1Audio;
        return throwKnive2Audio;
    }
}
