/*
 * Drives the dungeon game from text lines: Run loads the scene through Scene.Load and hands each
 * line to Execute, which dispatches on the first word. Press and Set reach GameManager by
 * reflection, Press calling one of its public methods and Set changing a Toggle or Slider on one
 * of its GameObject fields, while Click goes to the board's generator. Show walks the same
 * GameObject fields to print the visible texts, the hearts and, during play, the board with its
 * characters.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Gamelogic.Grids;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part. It loads the scene, runs frames, turns typed commands into
/// the calls a button, slider, toggle or board click makes, and prints what the screen shows.
/// </summary>
public class Program
{
    /// <summary>
    /// Set by Load; Press, Set, Click and Show all read it, so a new Load changes the scene they
    /// act on.
    /// </summary>
    public Scene scene;
    readonly TextWriter output;

    public Program(TextWriter output)
    {
        this.output = output;
        // Host's output lines go to the same writer that the commands print to, so both land in
        // one stream.
        Host.Output = output.WriteLine;
    }

    public static void Main()
    {
        new Program(Console.Out).Run(Console.In);
    }

    /// <summary>Loads the dungeon scene and answers each command line until the input ends.</summary>
    public void Run(TextReader input)
    {
        // Load runs before the first line is read, so every command finds the scene field set.
        Load();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public Scene Load()
    {
        return scene = Scene.Load();
    }

    public void Execute(string line)
    {
        // Runs of spaces count as one separator, so "click  3 4" is three words; a blank line
        // gives no words and does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                // A missing word makes words[1] or words[2] throw IndexOutOfRangeException and a
                // bad number throws FormatException; both reach the first catch, which prints an
                // error line and lets the loop go on. Press takes an optional third word as its
                // single argument.
                case "press": Press(words[1], words.Length > 2 ? words[2] : null); break;
                case "set": Set(words[1], words[2]); break;
                case "click": Click(int.Parse(words[1]), int.Parse(words[2])); break;
                // Parsed in invariant culture, so "0.5" reads the same under any system locale.
                case "wait": Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "show": output.Write(Show()); break;
                // The same seed followed by the same commands gives the same draws from
                // UnityEngine.Random.
                case "seed": UnityEngine.Random.InitState(int.Parse(words[1])); break;
                // The word is the row count for the stacked board, which Stacks.Show then prints.
                case "stacks": output.Write(Stacks.Show(Stacks.Load(int.Parse(words[1])))); break;
                default: output.WriteLine("error: unknown command " + words[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Input mistakes, including the ArgumentExceptions that Press, Set and Click throw,
            // print the whole command line with the message.
            output.WriteLine("error: " + line + ": " + e.Message);
        }
        catch (TargetInvocationException e)
        {
            // Invoke wraps whatever the game method throws, so the inner exception is the one
            // logged.
            Debug.LogException(e.InnerException);
        }
        catch (Exception e)
        {
            // As Unity does with an exception thrown by a script's event handler.
            Debug.LogException(e);
        }
    }

    // A UI event: the public method of GameManager that a button, slider or toggle calls.
    void Press(string name, string argument)
    {
        // Takes the first public instance method with that name and one parameter when an argument
        // is given, none otherwise; overloads with another parameter count are passed over.
        var method = typeof(GameManager).GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (argument == null ? 0 : 1));
        if (method == null)
        {
            throw new ArgumentException("no such UI event");
        }
        var arguments = argument == null ? new object[0] :
            new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        // Called on the scene's GameManager; anything it throws comes back wrapped in
        // TargetInvocationException.
        method.Invoke(scene.Manager, arguments);
    }

    void Set(string name, string value)
    {
        // Only a public GameObject field of GameManager qualifies; an unknown name or another
        // field type leaves control null.
        var field = typeof(GameManager).GetField(name);
        var control = field?.GetValue(scene.Manager) as GameObject;
        if (control == null)
        {
            throw new ArgumentException("no such UI control");
        }
        // "true" or "false", in any case, sets a toggle; any other text must be a number and moves
        // a slider, so "0.25" sets it to 0.25.
        if (bool.TryParse(value, out var isOn))
        {
            control.GetComponent<Toggle>().isOn = isOn;
        }
        else
        {
            control.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    void Click(int x, int y)
    {
        // Takes grid coordinates, not the column and row that Board prints; Scene.PointOf converts
        // one to the other.
        var point = new FlatHexPoint(x, y);
        if (!scene.Generator.GetGrid().Contains(point))
        {
            throw new ArgumentException("the point is off the board");
        }
        scene.Generator.OnClick(point);
    }

    /// <summary>The visible panels and texts, the hearts, the board as text and the spawned characters.</summary>
    public string Show()
    {
        var text = new StringBuilder();
        // Only GameObject fields count, each printed with its texts while active in the hierarchy;
        // the player's object is left out because Board reports the player.
        foreach (var field in typeof(GameManager).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(GameObject)))
        {
            var shown = field.GetValue(scene.Manager) as GameObject;
            if (shown != null && shown.activeInHierarchy && shown != scene.Player.gameObject)
            {
                text.AppendLine(field.Name + TextsOf(shown.transform));
            }
        }
        // Counts active hearts only; one whose sprite is the first entry of spritesHearts prints
        // filled, any other prints empty.
        var hearts = scene.Manager.playerHealthHearts.Where(h => h.activeInHierarchy)
            .Select(h => h.GetComponent<Image>().sprite == scene.Manager.spritesHearts[0] ? "♥" : "♡");
        text.AppendLine("hearts: " + string.Concat(hearts));
        if (scene.Manager.GameplayUIHolder.activeInHierarchy)
        {
            text.Append(Board());
        }
        return text.ToString();
    }

    static string TextsOf(Transform shown)
    {
        var texts = new StringBuilder();
        // An inactive object hides its whole subtree, so the recursion stops there.
        if (!shown.gameObject.activeInHierarchy)
        {
            return "";
        }
        // Every scene object carries both a Text and a TextMeshPro (see Scene.Blank), so both are
        // read and only non-empty ones are quoted.
        var label = shown.GetComponent<Text>().text;
        var tmpLabel = shown.GetComponent<TMP_Text>().text;
        if (label != "")
        {
            texts.Append(" \"" + label + "\"");
        }
        if (tmpLabel != "")
        {
            texts.Append(" \"" + tmpLabel + "\"");
        }
        for (var i = 0; i < shown.childCount; i++)
        {
            texts.Append(TextsOf(shown.GetChild(i)));
        }
        return texts.ToString();
    }

    // One mark a cell, top row first: P player, 1..9 A B enemy kinds, ~ lava, > stairs, E ending,
    // C chest, . free, # closed.
    string Board()
    {
        var board = new StringBuilder();
        // Spawned enemies plus the player, whose own hasSpawn is not checked.
        var characters = scene.Enemies.Where(e => e.hasSpawn).Append(scene.Player).ToList();
        // Rows print from BoardHeight - 1 down to 0, each led by its number padded to two places.
        for (var row = Scene.BoardHeight - 1; row >= 0; row--)
        {
            board.Append(row.ToString().PadLeft(2) + " ");
            for (var column = 0; column < Scene.BoardWidth; column++)
            {
                var point = Scene.PointOf(column, row);
                var cell = scene.Generator.GetGrid()[point].GetComponent<WalkableNodeCell>();
                // The first character standing on the point is shown, and a character hides the
                // cell's own mark.
                var who = characters.FirstOrDefault(c => c.currentPositionCell == point && (c.hasSpawn || c.isPlayer));
                // Cell marks are tried in order, so a cell that is both lava and chest prints ~.
                board.Append(who != null ? (who.isPlayer ? "P" : KindMark(who.typeOfCharacter))
                    : cell.isLava ? "~" : cell.isEntrance ? ">" : cell.isEnding ? "E" : cell.isChest ? "C" : cell.isWalkable ? "." : "#");
                board.Append(' ');
            }
            board.AppendLine();
        }
        foreach (var character in characters)
        {
            board.AppendLine((character.isPlayer ? "player" : "enemy kind " + character.typeOfCharacter) + " at " + character.currentPositionCell
                + " health " + character.healthPoints + (character.isStunned ? " stunned" : ""));
        }
        return board.ToString();
    }

    /// <summary>
    /// Kinds below 10 print as their digit; 10 prints A and 11 prints B.
    /// </summary>
    static string KindMark(int kind) => kind < 10 ? kind.ToString() : ((char)('A' + kind - 10)).ToString();
}
