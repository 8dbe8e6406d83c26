// Title scene: press start, menu and options, music select, command input, start the game.
using System.Linq;
using KanKikuchi.AudioManager;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the title scene by feeding scripted input commands to Run.Play, then checking scene
/// objects, GameManager and MusicManager fields, TMP_Text labels and the output Run.Play returns.
/// Run.More and Host.Command add further steps after a Run.Play call. Open and Options are shared
/// command prefixes that tests extend with Concat.
/// </summary>
public class TitleTests
{
    /// <summary>
    /// Submits on the Command map, then waits 5; tests use this to get past the press-start screen.
    /// </summary>
    static readonly string[] Open = { "Command/ButtonSubmit", "wait 5" };
    /// <summary>
    /// Extends Open by moving down one row and pressing MusicSelectButton.
    /// </summary>
    static readonly string[] Options = Open.Concat(new[] { "GamePlay/Navigate 0 -1", "GamePlay/MusicSelectButton" }).ToArray();
    static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;
    /// <summary>
    /// Exact float positions of this cursor identify which menu row is selected.
    /// </summary>
    static float CursorY() => Object.FindObjectOfType<TitleManager>()._cursor.transform.position.y;

    [Fact]
    public void PressStartOpensTheMenuAndOptionsChangeSettings()
    {
        // Starts windowed so that the later true fullScreen shows an option toggled it.
        Screen.fullScreen = false;
        // The expected starting deadzone; one right press on its row adds 0.05, so 0.1 becomes
        // 0.15, shown as "0.15".
        var dz = 0.1f;
        Run.Play(Options.Concat(new[] { "GamePlay/Navigate 1 0", "GamePlay/Navigate 0 -1", "GamePlay/Navigate 0 -1", "GamePlay/Navigate 1 0", "wait 2" }).ToArray());
        Assert.Null(GameObject.Find("PushStartTX"));
        Assert.True(Screen.fullScreen);
        Assert.Equal(dz + 0.05f, GameManager.instance._lStickDeadzone, 3);
        Assert.Equal("0.15", Text("analogDeadzoneTX"));
    }

    [Fact]
    public void ChosenMusicPlaysInTestRoomWithItsBanner()
    {
        Run.Play(Options.Concat(new[] { "GamePlay/Navigate 0 -1", "GamePlay/Navigate 1 0", "GamePlay/Navigate 1 0", "wait 2" }).ToArray());
        Assert.Equal("Quad Fighter K\n  /  Takeaki Kunimoto", Text("titleField"));
        Assert.Equal("002", Text("carnivalModeBGMNumber"));
        // Cancel leaves the selection screen and submit starts play, after which the banner splits
        // title and artist into two labels.
        Run.More("GamePlay/Cancel", "GamePlay/ButtonSubmit", "wait 10");
        Assert.Equal("Quad Fighter K", Text("MusicNumber"));
        Assert.Equal("Takeaki Kunimoto", Text("Artists"));
        Assert.DoesNotContain("QuadFighterK_Loop", BGMManager.Instance.GetCurrentAudioNames());
        Host.Command("wait 140");
        Assert.Contains("QuadFighterK_Loop", BGMManager.Instance.GetCurrentAudioNames());
    }

    [Fact]
    public void PlayLoadsTestRoomAndTheStartBoardStartsTheGame()
    {
        // Submit from the menu loads the test room, but _gameStart stays false until 40 more waits
        // pass.
        Run.Play(Open.Concat(new[] { "GamePlay/ButtonSubmit", "wait 30" }).ToArray());
        Assert.Equal("Scene_TestRoom", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(GameManager.instance._gameStart);
        Host.Command("wait 40");
        Assert.True(GameManager.instance._gameStart);
        Assert.False(GameManager.instance._enemyEmitterLock);
    }

    [Theory]
    [InlineData("Up Up Down Down Left Right Left Right B A", true)]
    [InlineData("B Up Up Down Down Left Right Left Right B A", true)]
    [InlineData("Up Up Down Down Left Right Left Right A B", false)]
    public void CommandUnlocksOnlyOnTheLastTenRight(string keys, bool unlocked)
    {
        // Each key goes to the Command map; the second case shows a leading extra B does not block
        // the unlock, and the third swaps the final A and B so nothing unlocks.
        var output = Run.Play(keys.Split(' ').Select(k => "Command/" + k).ToArray());
        Assert.Equal(unlocked, GameManager.instance._secretChara);
        Assert.Equal(unlocked, output.Contains("[SE] SE/SFX86-BonusKonami"));
    }

    /// <summary>
    /// Up from the first row wraps to y 5.5, up then down returns to 9.5, and down alone gives 8.
    /// </summary>
    [Theory]
    [InlineData(new[] { "0 1" }, 5.5f)]
    [InlineData(new[] { "0 1", "0 -1" }, 9.5f)]
    [InlineData(new[] { "0 -1" }, 8f)]
    public void MenuRowsWrapAtBothEnds(string[] moves, float y)
    {
        Run.Play(Open.Concat(moves.Select(m => "GamePlay/Navigate " + m)).Append("wait 2").ToArray());
        Assert.Equal(y, CursorY());
    }

    [Fact]
    public void OptionValuesWrapOrStopAtTheirBounds()
    {
        // Left from index 0 wraps to 4, and the right press after it wraps back to 0.
        Run.Play(Options.Concat(new[] { "GamePlay/Navigate 0 -1", "GamePlay/Navigate -1 0" }).ToArray());
        Assert.Equal(4, MusicManager.instance._bgmSelectNumber);
        Host.Command("GamePlay/Navigate 1 0");
        Assert.Equal(0, MusicManager.instance._bgmSelectNumber);
        Host.Command("GamePlay/Navigate 0 -1");
        // 0.1 plus eight steps of 0.05 would be 0.5, so the value stops at 0.35.
        for (int i = 0; i < 8; i++) Host.Command("GamePlay/Navigate 1 0");
        Assert.Equal(0.35f, GameManager.instance._lStickDeadzone, 3);
        // 0.35 minus nine steps would be -0.1, so the value stops at 0.
        for (int i = 0; i < 9; i++) Host.Command("GamePlay/Navigate -1 0");
        Assert.Equal(0f, GameManager.instance._lStickDeadzone, 3);
    }

    [Fact]
    public void HeldStickMovesOneRow()
    {
        // Holding down for 20 waits moves just one row, the same y 8 as a single press.
        Run.Play(Open.Concat(new[] { "hold GamePlay/Navigate 0 -1", "wait 20", "release GamePlay/Navigate", "wait 2" }).ToArray());
        Assert.Equal(8f, CursorY());
    }

    [Fact]
    public void ExitOnThePressStartScreenQuits()
    {
        // Cancel returns to the press-start screen, where Exit makes the output report
        // Application.Quit.
        var o = Run.Play(Open.Concat(new[] { "GamePlay/Cancel", "Command/Exit", "wait 300" }).ToArray());
        Assert.Contains("Application.Quit", o);
    }

    [Fact]
    public void DisabledMapDoesNotFireAndUnknownCommandsAreSkipped()
    {
        // "bogus" is sent raw, and after Open the Command map is disabled, so none of the keys
        // count and nothing unlocks.
        var output = Run.Play(Open.Concat("bogus Up Up Down Down Left Right Left Right B A".Split(' ').Select(k => k == "bogus" ? k : "Command/" + k)).ToArray());
        Assert.Contains("error: unknown command bogus", output);
        Assert.Contains("error: action map of Command/Up is disabled", output);
        Assert.False(GameManager.instance._secretChara);
    }
}
