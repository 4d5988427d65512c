/*
 * Feeds scripted lines to the program's read loop and checks what it prints. One test walks from
 * the menu, through a language switch, into training. The other checks that each bad line gets one
 * error and the loop keeps going.
 */
using System.IO;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void TypedCommandsShowTheMenuInPortugueseThenTheTrainingWhereThePlayerWalksAndHits()
    {
        play.Run(new StringReader(string.Join("\n",
            "seed 1", "show", "press SetLanguage 1", "show", "press PressPlayTraining", "wait 2", "show",
            "click 6 -2", "wait 1", "click 5 -1", "wait 1", "click 4 0", "wait 1", "click 4 1", "wait 1", "show")));

        // Each piece after the first starts at a "hearts:" marker, so screens[n] is the text after
        // the n-th marker.
        var screens = output.ToString().Split("hearts:");
        Assert.Contains("ButtonNewGame \"New Game\"", screens[0]);
        Assert.Contains("ButtonNewGame \"Novo Jogo\"", screens[1]);
        Assert.Contains("CurrentLevelShow \"Treinamento 1\"", screens[2]);
        Assert.Contains("player at (6, -3) health 3", screens[3]);
        Assert.Contains("player at (4, 0) health 3", screens[4]);
        Assert.Contains("enemy kind 9 at (4, 1) health 999", screens[4]);
        Assert.Empty(UnityEngine.Host.Errors);
    }

    [Fact]
    public void ALineThatCannotBeReadIsAnsweredWithOneErrorAndTheLoopGoesOn()
    {
        play.Run(new StringReader(string.Join("\n", "fly", "press NoSuchButton", "click 40 40", "wait", "set Nothing 1", "seed 1", "show")));

        var lines = output.ToString().Split('\n');
        // The first five lines are each unreadable, so there are five errors; "seed 1" and "show"
        // still run afterwards.
        Assert.Equal(5, System.Array.FindAll(lines, line => line.StartsWith("error: ")).Length);
        Assert.Contains("ButtonNewGame \"New Game\"", output.ToString());
    }
}
