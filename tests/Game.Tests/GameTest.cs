using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as examples/Play does, with a save folder of its own, and types commands into it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();
    protected readonly Program play;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveFolder);
        Social.Reports.Clear();
        play = new Program(output);
    }

    protected Scene scene => play.scene;

    /// <summary>Loads the scene again, as a fresh start of the program on the same save folder.</summary>
    protected Scene Start(int seed = 1)
    {
        play.Load();
        play.Execute("seed " + seed);
        return scene;
    }

    /// <summary>Types each command and returns what they printed.</summary>
    protected string Type(params string[] commands)
    {
        var before = output.GetStringBuilder().Length;
        foreach (var command in commands)
        {
            play.Execute(command);
        }
        return output.ToString().Substring(before);
    }

    public void Dispose()
    {
        if (Directory.Exists(saveFolder))
        {
            Directory.Delete(saveFolder, true);
        }
    }
}
