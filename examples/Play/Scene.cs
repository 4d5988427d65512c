/*
 * Builds the dungeon scene in code: a tagged camera, a tagged generator object holding 88
 * hexagonal cells, a tagged GameManager with its canvas, the player and 30 pooled enemies. Fill
 * walks each script's public fields by reflection and gives every unset GameObject, Sprite and
 * AudioSource field, or array of them, a placeholder, while fields the caller sets beforehand are
 * kept. The static tables decide which placeholders start visible, which move under a panel, how
 * many children they get and how long arrays are. Load ends with Host.Step, so every script's
 * Awake and Start see the finished scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Gamelogic.Grids;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene Unity would load from a scene file, built in code with blank art: the GameManager object,
/// the dungeon board with its 88 cells, the player and the pool of enemies. It holds data only.
/// </summary>
public class Scene
{
    /// <summary>
    /// Eight columns by eleven rows give the 88 cells; the cell loop, Program.Board and PointOf all
    /// use these two bounds.
    /// </summary>
    public const int BoardWidth = 8;
    public const int BoardHeight = 11;
    /// <summary>
    /// The enemies are made once, up front; the generator receives the whole pool as its NpcList.
    /// </summary>
    public const int EnemyPool = 30;

    // Objects that are visible when the scene loads: the main menu. Everything else starts hidden.
    static readonly HashSet<string> shownAtStart = new HashSet<string>
    {
        "backgroundImage", "GameNameHolder", "ButtonNewGame", "ButtonContinue", "ButtonTutorial",
        "ButtonOptionsMenu", "ButtonExit", "CompanyName",
        "characterMainSprite", "characterShadowSprite", "characterWeaponSprite", "characterShieldSprite",
        "gameSprite",
    };

    // UI objects that sit inside a panel and show whenever it shows (nothing in the code switches them).
    static readonly Dictionary<string, string> panelOf = new Dictionary<string, string>
    {
        { "Dungeon1Panel", "NewGamePanel" }, { "Dungeon2Panel", "NewGamePanel" }, { "Dungeon3Panel", "NewGamePanel" },
        { "Dungeon4Panel", "NewGamePanel" }, { "ButtonBackDungeons", "NewGamePanel" }, { "ButtonPlayDungeons", "NewGamePanel" },
        { "ButtonJump", "GameplayUIHolder" }, { "ButtonKnives", "GameplayUIHolder" }, { "ButtonCrossbow", "GameplayUIHolder" },
        { "ButtonExplosiveGrenade", "GameplayUIHolder" }, { "ButtonStunGrenade", "GameplayUIHolder" },
        { "ButtonSkills", "GameplayUIHolder" },
        { "buttonRecharge", "SkillsPanel" }, { "buttonBasic", "SkillsPanel" }, { "buttonSpecial", "SkillsPanel" },
        { "experiencePointsShow", "SkillsPanel" }, { "skillCostShows", "SkillsPanel" },
        { "skillListButtons", "SkillsPanel" },
        { "RemainingLoadoutPointsShow", "LoadoutPanel" }, { "numberOfBoltsLoadoutShow", "LoadoutPanel" },
        { "numberOfKnivesLoadoutShow", "LoadoutPanel" }, { "numberOfHELoadoutShow", "LoadoutPanel" },
        { "numberOfFlashLoadoutShow", "LoadoutPanel" }, { "IncreaseLoadoutButtons", "LoadoutPanel" }, { "DecreaseLoadoutButtons", "LoadoutPanel" },
        { "Tutorial1FrontalAttacksLeft", "Tutorial1" }, { "Tutorial1SideAttackLeft", "Tutorial1" }, { "Tutorial1DoubleAttackLeft", "Tutorial1" },
        { "Tutorial2Crossbow", "Tutorial2Weapons" }, { "Tutorial2Knives", "Tutorial2Weapons" }, { "Tutorial2HolyGrenade", "Tutorial2Weapons" },
        { "Tutorial2StunGrenade", "Tutorial2Weapons" }, { "Tutorial2Jump", "Tutorial2Weapons" },
        { "isFullScreenToogler1", "OptionsPanel" }, { "SoundFXSlider1", "OptionsPanel" }, { "AmbientSoundSlider1", "OptionsPanel" }, { "MusicSlider1", "OptionsPanel" },
        { "isFullScreenToogler2", "OptionsPanelTraining" }, { "SoundFXSlider2", "OptionsPanelTraining" },
        { "AmbientSoundSlider2", "OptionsPanelTraining" }, { "MusicSlider2", "OptionsPanelTraining" },
        { "isFullScreenToogler3", "OptionsGameMenu" }, { "SoundFXSlider3", "OptionsGameMenu" },
        { "AmbientSoundSlider3", "OptionsGameMenu" }, { "MusicSlider3", "OptionsGameMenu" },
        { "newScoreShow1", "LosePanel" }, { "bestScoreShow1", "LosePanel" }, { "newScoreShow2", "WinPanel" }, { "bestScoreShow2", "WinPanel" },
    };

    // Children a placeholder needs beyond the default four, where the code counts them.
    static readonly Dictionary<string, int> childrenOf = new Dictionary<string, int>
    {
        { "Boss1HealthHolder", 10 }, { "Boss2HealthHolder", 14 }, { "Boss3HealthHolder", 20 }, { "Boss4HealthHolder", 14 },
    };

    // Lengths of the object and sound arrays that the code walks with Length.
    static readonly Dictionary<string, int> lengthOf = new Dictionary<string, int>
    {
        { "playerHealthHearts", 10 }, { "skillCostShows", 19 }, { "buttonLearnSkills", 19 }, { "skillListButtons", 19 },
        { "IncreaseLoadoutButtons", 4 }, { "DecreaseLoadoutButtons", 4 }, { "PlayerMessageTexts", 4 },
        { "demonsMeleeAttackAudio", 3 }, { "playerMeleeAttackAudio", 3 },
    };

    /// <summary>
    /// Default length for any array field missing from lengthOf, GameObject and AudioSource arrays
    /// included, not only sprites.
    /// </summary>
    const int SpritesPerArray = 64;

    /// <summary>
    /// Set by Load so that Program's commands can reach the scene's scripts.
    /// </summary>
    public GameManager Manager;
    public GameGenerator Generator;
    public Character Player;
    public List<Character> Enemies = new List<Character>();

    /// <summary>Forgets the previous scene, builds this one and runs its first frame (Awake, then Start).</summary>
    public static Scene Load()
    {
        // Called first, so objects of an earlier scene are forgotten before new ones are made.
        Host.Reset();
        var scene = new Scene();

        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        var generatorObject = new GameObject("Generator");
        // The cells' Awake looks up the manager by the "GameController" tag and the generator by
        // "generator", so both tags must be in place before Host.Step runs Awake.
        generatorObject.tag = "generator";
        scene.Generator = generatorObject.AddComponent<GameGenerator>();
        for (var row = 0; row < BoardHeight; row++)
        {
            for (var column = 0; column < BoardWidth; column++)
            {
                // Cells are named by their index row * 8 + column, so row 2, column 3 is "19".
                var cell = new GameObject((row * BoardWidth + column).ToString(), typeof(SpriteCell), typeof(WalkableNodeCell));
                cell.transform.SetParent(generatorObject.transform);
                // Columns sit 1.5 apart and rows 1.732 apart, with odd columns raised half a row
                // (0.866): column 1, row 0 lands at (1.5, 0.866).
                cell.transform.localPosition = new Vector3(column * 1.5f, row * 1.732f + (column % 2) * 0.866f, 0);
                // A board cell is not UI, so its sprite placeholders get no children; of them only
                // gameSprite starts active.
                Fill(cell.GetComponent<WalkableNodeCell>(), cell.transform);
                // Lower rows draw in front: row 0 gets sorting order 110 and row 10 gets 10.
                cell.GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder = (BoardHeight - row) * 10;
            }
        }

        // Achievements and Leaderboard sit on the same object as GameManager.
        var managerObject = new GameObject("GameManager", typeof(GameManager), typeof(Achievements), typeof(Leaderboard));
        managerObject.tag = "GameController";
        // Parent of every UI placeholder that Fill makes for the manager.
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        scene.Manager = managerObject.GetComponent<GameManager>();

        // The player and the enemy pool exist before either script is filled.
        scene.Player = NewCharacter("Player", true);
        for (var i = 0; i < EnemyPool; i++)
        {
            scene.Enemies.Add(NewCharacter("Enemy " + i, false));
        }

        // Set before Fill, which skips fields that already hold a value; Player1 would otherwise
        // get a blank placeholder.
        scene.Manager.Player1 = scene.Player.gameObject;
        Fill(scene.Manager, canvas.transform, true);
        // Each listed object, or each element of a listed array, moves under its panel and is
        // switched on, so it is visible whenever the panel is; the panel field must itself hold a
        // GameObject.
        foreach (var inPanel in panelOf)
        {
            var panel = (GameObject)typeof(GameManager).GetField(inPanel.Value).GetValue(scene.Manager);
            var field = typeof(GameManager).GetField(inPanel.Key).GetValue(scene.Manager);
            foreach (var shown in field as GameObject[] ?? new[] { (GameObject)field })
            {
                shown.transform.SetParent(panel.transform);
                shown.SetActive(true);
            }
        }
        // Set before the generator is filled, for the same reason as Player1.
        scene.Generator.Player1 = scene.Player.gameObject;
        scene.Generator.NpcList = scene.Enemies.Select(e => e.gameObject).ToList();
        scene.Generator.characterVecCompensator = new Vector3(0, 0.5f, 0);
        // The generator's own placeholders go under its object, not the canvas, and get no
        // children.
        Fill(scene.Generator, generatorObject.transform);

        // Runs the first frame, Awake then Start, on the finished scene.
        Host.Step();
        return scene;
    }

    static Character NewCharacter(string name, bool isPlayer)
    {
        var gameObject = new GameObject(name, typeof(SpriteRenderer));
        // Starts at (-100, -100), away from every cell, since cell positions are never negative.
        gameObject.transform.position = new Vector3(-100, -100, 0);
        var character = gameObject.AddComponent<Character>();
        character.isPlayer = isPlayer;
        // A character is not UI, so its placeholders get no children.
        Fill(character, gameObject.transform);
        return character;
    }

    /// <summary>Gives every public unset GameObject, Sprite and AudioSource field (and array) of a script a blank placeholder.</summary>
    static void Fill(MonoBehaviour script, Transform parent, bool userInterface = false)
    {
        foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields that already hold a value are kept; this is what lets Load preset Player1,
            // NpcList and the vector compensator.
            if (field.GetValue(script) != null)
            {
                continue;
            }
            // For example playerHealthHearts gets 10 elements named playerHealthHearts0 to
            // playerHealthHearts9, while an unlisted array gets 64.
            var length = lengthOf.TryGetValue(field.Name, out var n) ? n : SpritesPerArray;
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(script, Placeholder(field.Name, parent, userInterface));
            }
            else if (field.FieldType == typeof(GameObject[]))
            {
                field.SetValue(script, Enumerable.Range(0, length).Select(i => Placeholder(field.Name + i, parent, userInterface)).ToArray());
            }
            else if (field.FieldType == typeof(Sprite))
            {
                field.SetValue(script, new Sprite(field.Name));
            }
            else if (field.FieldType == typeof(Sprite[]))
            {
                field.SetValue(script, Enumerable.Range(0, length).Select(i => new Sprite(field.Name + "[" + i + "]")).ToArray());
            }
            else if (field.FieldType == typeof(AudioSource))
            {
                field.SetValue(script, Sound(field.Name, parent));
            }
            else if (field.FieldType == typeof(AudioSource[]))
            {
                field.SetValue(script, Enumerable.Range(0, length).Select(i => Sound(field.Name + i, parent)).ToArray());
            }
        }
    }

    static AudioSource Sound(string name, Transform parent)
    {
        // Each sound gets its own object under the script's parent.
        var sound = new GameObject(name, typeof(AudioSource));
        sound.transform.SetParent(parent);
        return sound.GetComponent<AudioSource>();
    }

    // A blank object with every component the scripts read, and children to reach with GetChild:
    // UI objects get four (each with one child) or as many as the code counts, sprites none.
    static GameObject Placeholder(string name, Transform parent, bool userInterface)
    {
        var placeholder = Blank(name, parent);
        // Visibility goes by exact name, so an array element, named with its index, matches no
        // entry and starts hidden unless panelOf switches it on.
        placeholder.SetActive(shownAtStart.Contains(name));
        // UI placeholders get four children by default or the count in childrenOf, so
        // Boss1HealthHolder gets 10; non-UI ones get none.
        var children = !userInterface ? 0 : childrenOf.TryGetValue(name, out var n) ? n : 4;
        for (var i = 0; i < children; i++)
        {
            Blank(name + "/" + i, placeholder.transform);
            // Each child gets one grandchild, so GetChild(i).GetChild(0) works for every i below
            // the count.
            Blank(name + "/" + i + "/0", placeholder.transform.GetChild(i));
        }
        return placeholder;
    }

    static GameObject Blank(string name, Transform parent)
    {
        // Every component type the scripts look up is attached, so GetComponent finds one on any
        // placeholder; RectTransform takes the place of the plain Transform.
        var blank = new GameObject(name, typeof(RectTransform), typeof(SpriteRenderer), typeof(ParticleSystem),
            typeof(Image), typeof(Text), typeof(TextMeshPro), typeof(MeshRenderer), typeof(Button), typeof(Slider),
            typeof(Toggle));
        blank.transform.SetParent(parent);
        return blank;
    }

    /// <summary>
    /// Lowers the row by column / 2 in integer division: column 3, row 5 becomes (3, 4) and column
    /// 7, row 10 becomes (7, 7).
    /// </summary>
    public static FlatHexPoint PointOf(int column, int row) => new FlatHexPoint(column, row - column / 2);
}
