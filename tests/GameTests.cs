/*
 * Plays the game through Program.Run as typed commands and checks what it prints. The constructor
 * sends Console output to a writer, gives PlayerPrefs a fresh temp file and calls Program.Start,
 * so each test begins at the menu. Do clears the writer, runs commands and returns their output.
 * Board splits the board printout into lines, which AssertBoard compares with strings such as
 * Start0. Parallel runs are off because the engine, console and PlayerPrefs are static.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the start's scenes and typed commands, as a person would.
public class GameTests
{
    StringWriter o = new StringWriter();

    public GameTests()
    {
        Console.SetOut(o);
        // A new temp file for each test keeps saved moves from reaching the next test.
        PlayerPrefs.path = Path.GetTempFileName();
        // Quit sets this static flag, which would otherwise stay set for later tests.
        Application.quit = false;
        Program.Start();
    }

    string Do(params string[] commands)
    {
        o.GetStringBuilder().Clear();
        foreach (string c in commands)
            Program.Run(c);
        return o.ToString();
    }

    // The centre of cell (x, y) in world units.
    static string At(int x, int y) => $"{x + .51f} {y + .51f}";

    // The board's rows from row 3 down to row -4, then whose turn, then the arrow if one is drawn.
    string[] Board() => Do("board").Split(Environment.NewLine);

    void Pair(int x1, int y1, int x2, int y2) => Do("press " + At(x1, y1), "drag " + At(x2, y2), "release");

    string[] Open()
    {
        // wait 1.1 is 66 frames, past the one second after which the pieces' letters turn from d
        // to n.
        Do("click Play", "wait 1.1");
        return Board();
    }

    /// <summary>
    /// Rows 3 and 2 hold pieces 1-8, and rows -3 and -4 hold pieces 9-16; the turn comes last.
    /// </summary>
    const string Start0 = " 1d  2d  3d  4d| 5d  6d  7d  8d|  .   .   .   .|  .   .   .   .|  .   .   .   .|  .   .   .   .| 9n 10n 11n 12n|13n 14n 15n 16n|white to move";

    void AssertBoard(string rows, string[] board) => Assert.Equal(rows, string.Join("|", board[..9]));

    [Fact]
    public void StartKeepsLoaderAndSettingsAndOpensMenuWithMusic()
    {
        Assert.Contains("play Music volume 1", o.ToString());
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("Audio Manager at 0 0 active", Do("show Audio Manager"));
        Assert.Contains("Settings Canvas at 0 0 active", Do("show Settings Canvas"));
        Assert.Contains("Title at 0 2.5 active", Do("show Title"));
    }

    [Fact]
    public void MenuTitleRisesPlayMenuAndQuitWithClicks()
    {
        Assert.Contains("Title at 0 1500 active", Do("wait 11", "show Title"));
        Assert.Contains("play ClickEff", Do("click Play"));
        Assert.Equal("white to move", Board()[8]);
        Assert.Contains("play ClickEff", Do("click Menu"));
        Assert.Contains("Title at 0 22.5 active", Do("show Title"));
        Assert.False(Application.quit);
        Do("click Quit");
        Assert.True(Application.quit);
    }

    [Fact]
    public void SettingsPanelAndSlidersSetOnlyTheirKind()
    {
        Assert.Contains("Panel at 0 0 inactive", Do("show Panel"));
        Assert.Contains("Panel at 0 0 active", Do("click Settings", "show Panel"));
        string music = Do("slide Music 0.3");
        Assert.Contains("Music volume 0.3", music);
        Assert.DoesNotContain("ClickEff volume", music);
        string effects = Do("slide Effects 0.2");
        Assert.Contains("ClickEff volume 0.2", effects);
        Assert.DoesNotContain("Music volume", effects);
        Assert.Contains("Panel at 0 0 inactive", Do("click Settings", "show Panel"));
    }

    [Fact]
    public void GameOpensWithDroppedPiecesAndWhiteStartsAfterASecond()
    {
        Assert.Contains("play Drop Start", Do("click Play"));
        AssertBoard(Start0.Replace("n", "d"), Board());
        Do("wait 1");
        AssertBoard(Start0, Board());
    }

    [Fact]
    public void PickingAPairLeavesOnlyTouchingPiecesAndArrowsSnap()
    {
        Open();
        Do("press " + At(-2, -3));
        string[] b = Board();
        // Pressing piece 9 at (-2, -3) marks it s; touching pieces 10, 13 and 14 stay n and
        // farther ones turn d, matching Board.Neighbours, which allows at most one cell apart each
        // way.
        Assert.Equal(" 9s 10n 11d 12d", b[6]);
        Assert.Equal("13n 14n 15d 16d", b[7]);
        Do("drag " + At(-1, -3), "release", "move -0.69 -1.59");
        b = Board();
        Assert.Equal(" 9s 10s 11d 12d", b[6]);
        Assert.Equal("13d 14d 15d 16d", b[7]);
        Assert.Equal("arrow 45 1", b[9]);
    }

    [Fact]
    public void PairWithAnUntouchingPieceIsRefused()
    {
        Open();
        Pair(-2, -3, 0, -3);
        Do("move 0 0");
        AssertBoard(Start0, Board());
        // With no arrow the printout ends at the turn line, so element 9 is the empty string after
        // its last newline.
        Assert.Equal("", Board()[9]);
    }

    [Fact]
    public void MovingAPairThenTheOtherSidePlays()
    {
        Open();
        Pair(-2, -3, -1, -3);
        Do("press " + At(-2, -2), "release");
        string[] b = Board();
        Assert.Equal(" 9d 10d   .   .", b[5]);
        Assert.Equal("  .   . 11d 12d", b[6]);
        Assert.Equal(" 1d  2d  3d  4d", b[0]);
        // The saved move is tags 9 and 10 with the step (0, 1): both pieces moved from row -3 to
        // row -2.
        Assert.Equal("9,10,0,1", PlayerPrefs.GetString("Moves", ""));
        Do("wait 0.5");
        b = Board();
        Assert.Equal(" 1n  2n  3n  4n", b[0]);
        Assert.Equal("black to move", b[8]);
    }

    [Fact]
    public void DiagonalArrowStepsOneCellEachWay()
    {
        Open();
        Pair(-2, -3, -1, -3);
        // The expected rows show a step of (1, 1), which Board.Step gives at length 1 and 45°:
        // round(cos 45°) = round(0.71) = 1, and likewise for sin.
        Do("press " + At(-1, -2), "release");
        Assert.Equal("  .  9d 10d   .", Board()[5]);
        Assert.Equal("  .   . 11d 12d", Board()[6]);
    }

    [Theory]
    [InlineData(-2, -3, -1, -3, "-1.91 -2.91")] // no length: step (0, 0)
    [InlineData(-2, -3, -1, -3, "-1.49 -3.49")] // onto piece 13
    [InlineData(-2, -4, -1, -4, "-1.49 -4.49")] // off the board
    [InlineData(-2, -3, -1, -3, "-1.49 -2.49")] // inside a paired piece
    public void InvalidAimsCancel(int x1, int y1, int x2, int y2, string aim)
    {
        Open();
        Pair(x1, y1, x2, y2);
        Do("press " + aim, "release", "move 0 0");
        string[] b = Board();
        AssertBoard(Start0, b);
        Assert.Equal("", b[9]);
        // GetString's default "n" equals what the game stores for an empty history, so this holds
        // whether the key was never written or holds n.
        Assert.Equal("n", PlayerPrefs.GetString("Moves", "n"));
    }

    void PlayOneMove()
    {
        Open();
        Pair(-2, -3, -1, -3);
        Do("press " + At(-2, -2), "release");
    }

    [Fact]
    public void BackAndForwardUndoAndRedoButNotPastTheFirstMove()
    {
        PlayOneMove();
        // Run prints cannot when the button is missing, inactive or not interactable; right after
        // the move, Back is not yet usable.
        Assert.Contains("cannot", Do("click Back"));
        string[] moved = Do("wait 0.5", "board").Split(Environment.NewLine);
        Assert.Contains("cannot", Do("click Forward"));
        Do("click Back");
        AssertBoard(Start0, Board());
        Assert.Equal("n", PlayerPrefs.GetString("Moves", ""));
        // With the only move undone, there is nothing further back.
        Assert.Contains("cannot", Do("click Back"));
        Do("click Forward");
        Assert.Equal(moved, Board());
        Assert.Equal("9,10,0,1", PlayerPrefs.GetString("Moves", ""));
    }

    [Fact]
    public void SavedGameAsksThenNoReplaysAndYesClears()
    {
        PlayOneMove();
        string[] moved = Do("wait 0.5", "board").Split(Environment.NewLine);
        // A second Start rebuilds all objects but keeps the PlayerPrefs file, so opening the game
        // finds the saved move and shows the prompt.
        Program.Start();
        Do("click Play", "wait 1.1");
        Assert.Contains("Yes at 0 0 active", Do("show Yes"));
        Do("click No");
        Assert.Equal(moved, Board());
        Do("click Menu", "click Play", "click Yes");
        AssertBoard(Start0, Board());
        Assert.Equal("n", PlayerPrefs.GetString("Moves", ""));
    }

    [Fact]
    public void RestartReopensWithNoMovesSaved()
    {
        PlayOneMove();
        Do("click Restart");
        Assert.Equal("n", PlayerPrefs.GetString("Moves", ""));
        // The history is back to n, and the prompt's panel stays hidden, leaving Yes inactive.
        Assert.Contains("Yes at 0 0 inactive", Do("show Yes"));
        Do("wait 1");
        AssertBoard(Start0, Board());
    }
}
