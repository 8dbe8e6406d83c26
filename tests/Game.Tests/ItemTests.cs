// Items, score HUD, timer and result boards, through the start's Scene_TestRoom and its input.
using UnityEngine;
using Xunit;

public class ItemTests
{
    static readonly string[] Begin = { "wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit" };
    static string Play(params string[] more) => Run.Play(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(Begin, more)));
    static GameManager GM => GameManager.instance;

    [Fact]
    public void SodaBarAndTreasurePickedUpShowTheBonusBannerAndTheOtherTreasureIsLost()
    {
        var before = Play("wait 150", "show");
        Assert.Contains("text scoreText: 00\n", before.Replace("\r", ""));
        Assert.Contains("text scoreTextBack: 000000000", before);
        var after = Play("wait 300", "show");
        Assert.Equal(1, GM._itemMultiples);
        Assert.Contains("[Audio] MusicManager: systemSEList5", after);
        Assert.Contains("text bonusName: TREASURE", after);
        Assert.Contains("text bonusPoints: 1000<size=24> pts</size>", after);
        Assert.Null(Object.FindObjectOfType<ITEM_Treasure>());
        Assert.Equal(0, GM._bonusTablePoints); // one step up for the catch, two down for the loss, clamped
    }

    [Fact]
    public void ScoreLabelsShowTwoAndNineDigitsOfTheClampedScore()
    {
        Play("wait 300");
        var d = Object.FindObjectOfType<ScoreDisplay>();
        Assert.Equal(GM._score.ToString("00"), d.scoreText.text);
        Assert.Equal(GM._score.ToString("000000000"), d.scoreTextBack.text);
        Assert.True(GM._score > 1000);
    }

    [Fact]
    public void TimeUpShowsThePanelWithTheFailureVoiceFrozenUntilFinish()
    {
        var o = Play("wait 150", "show", "wait 120", "show", "wait 3420", "show");
        Assert.Contains("text infoRText: 00:01.533", o);
        Assert.Contains("text infoRText: 00:03.533", o);
        Assert.Contains("scene: Scene_TestRoom (time scale 0)", o);
        Assert.Contains("text displayText: TIME  UP!", o);
        Assert.Contains("[Audio] MusicManager: playerVoiceList11", o);
        Assert.True(GM._gameEnd);
        Host.Command("wait 240");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<TimeUpResult>());
    }

    [Fact]
    public void CompletionBoardIgnoresAnEarlyExitAndLaterLoadsTheTitle()
    {
        var o = Play("wait 3960", "show", "GamePlay/Fire");
        Assert.Contains("[BGM] BGM/BGM99-JingleStageClear2", o);
        foreach (var t in new[] { "tmp1: 0", "tmp2: 1", "tmp3: 0", "tmp4: TIME  UP!", "tmp5: TIME  UP!" }) Assert.Contains("text " + t, o);
        Assert.False(Object.FindObjectOfType<GameCompletBoard>()._gameExitOK); // _ResultMusic not yet called
        Assert.Equal("Scene_TestRoom", Scene());
        Host.Command("wait 180");
        Assert.True(Object.FindObjectOfType<GameCompletBoard>()._gameExitOK);
        Host.Command("GamePlay/Fire");
        Assert.Equal("Scene_Title", Scene());
    }
    static string Scene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    // Rules the jobs rest on.
    [Fact]
    public void ScoreIsClampedToTheRunsMaxAndRankStepsTheMultipliers()
    {
        Play("wait 150");
        GM._score = 20000000;
        Host.Command("wait 1");
        Assert.Equal(10000000, GM._score);
        foreach (var (rank, bullet, speed) in new[] { (0, 1f, 1f), (55, 1.5f, 1f), (100, 2f, 1.25f), (225, 3f, 1.5f), (255, 3.5f, 2f) })
        {
            GM._gameRank = rank;
            Host.Command("wait 1");
            Assert.Equal(bullet, GM._enemyBulletMultiplier, 3);
            Assert.Equal(speed, GM._rankSpeedMultipler, 3);
        }
    }

    [Fact]
    public void MultiplierPassesEachThresholdInOrderOneAFrame()
    {
        Play("wait 150");
        GM._experiencePoints = 350; // past 100 and 300, short of 600
        Host.Command("wait 1");
        Assert.Equal(2, GM._scoreMultipler);
        Host.Command("wait 1");
        Assert.Equal(3, GM._scoreMultipler);
        Host.Command("wait 5");
        Assert.Equal(3, GM._scoreMultipler);
        Assert.True(Object.FindObjectOfType<UI_ScoreMultipler>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("UI_ScoreMultipler-3"));
    }

    [Fact]
    public void TenMillionScoreEndsTheRunEarlyWithTheClockAsFinishTimeAndTheSuccessVoice()
    {
        Play("wait 150");
        GM._score = 10000000;
        var w = new System.IO.StringWriter(); var old = System.Console.Out;
        System.Console.SetOut(w); Host.Command("wait 2"); System.Console.SetOut(old);
        var o = w.ToString();
        Assert.True(GM._gameEnd);
        Assert.Matches(@"^00:01\.\d{3}$", GM._hiscore10millionTime);
        Assert.Equal(GM._hiscore10millionTime, Object.FindObjectOfType<TimeUpResult>().displayText.text);
        Assert.Contains("playerVoiceList5", o);
        Assert.Equal(0f, Time.timeScale);
    }
}
