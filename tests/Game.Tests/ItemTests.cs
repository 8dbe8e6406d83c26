// Items, score HUD, timer and result boards, through the start's Scene_TestRoom and its input.
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// The shared opening of every run here: wait 2 frames, submit on the Command map, wait 10,
    /// then submit on the GamePlay map to start play in Scene_TestRoom.
    /// </summary>
    static readonly string[] Begin = { "wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit" };
    /// <summary>
    /// Puts Begin in front of the given lines and plays them on a freshly started host through
    /// Run.Play, returning everything printed.
    /// </summary>
    static string Play(params string[] more) => Run.Play(Begin.Concat(more).ToArray());
    /// <summary>
    /// Read from GameManager.instance on each use, so after every fresh Play it points at the
    /// manager of the latest run.
    /// </summary>
    static GameManager GM => GameManager.instance;

    // items.txt up to (and with) its n-th show.
    static string Items(int shows)
    {
        // Run.Input has already dropped the lines starting with "#", so the indexes below count
        // only command lines.
        var lines = Run.Input("items.txt").ToList();
        // Each pass searches from just past the previous match, so i ends on the shows-th "show";
        // for example, with lines wait, show, wait, show and shows 2, i goes -1, 1, 3.
        int i = -1; for (int n = 0; n < shows; n++) i = lines.IndexOf("show", i + 1);
        // Take(i + 1) keeps the matched "show" line itself, so what it prints is part of the
        // returned text; shows 0 leaves i at -1 and plays no lines.
        return Run.Play(lines.Take(i + 1).ToArray());
    }

    [Fact]
    public void ShotBoxesLaunchTreasuresOneCaughtWithTheBannerOneLostSodaBarPickedUpAndABoxTimesOut()
    {
        // Every check below reads the output of items.txt up to its seventh show, or the scene as
        // that show left it.
        var o = Items(7);
        Assert.Contains("text getMore: GET MORE!", o);                   // the first treasure at rank 1
        Assert.Contains("markers shown: 1", o);
        Assert.Contains("[Audio] MusicManager: systemSEList1", o);         // soda bar
        Assert.Equal(1, GM._itemMultiples);
        Assert.Contains("text bonusName: TREASURE", o);
        Assert.Contains("text bonusPoints: 1000<size=24> pts</size>", o);
        Assert.Contains("bonus table 1", o);                               // caught: one step up
        Assert.Single(Object.FindObjectsOfType<ITEM_Treasure>());          // one explosion a box, one treasure
        Assert.Empty(Object.FindObjectsOfType<TreasurBox>());              // second shot, third timed out
        Assert.Equal(2, GM._airShootDown);
        Assert.DoesNotContain(Object.FindObjectsOfType<TMPro.TMP_Text>(), t => t.name == "getMore"); // rank 4: erased
        // Run.More goes on with the same host without restarting it, so the treasure still in the
        // scene keeps falling for 300 more frames.
        Run.More("wait 300");
        Assert.Empty(Object.FindObjectsOfType<ITEM_Treasure>());
        Assert.Equal(0, GM._bonusTablePoints);                             // lost: two down, not below 0
    }

    [Fact]
    public void ScoreLabelsMultiplierMilestoneCutinAndDebugLabelsFollowThePlay()
    {
        // Goes on through items.txt up to its eleventh show, further than the treasure test.
        var o = Items(11);
        // Removing "\r" lets the check hold with either line ending, and the trailing "\n" pins
        // the front label as exactly "00".
        Assert.Contains("text scoreText: 00\n", o.Replace("\r", ""));
        Assert.Contains("text scoreTextBack: 000000000", o);
        Assert.Contains("text scoreTextBack: 000000140", o);               // box shot: hits and the kill
        Assert.Contains("multiplier x2 (UI_ScoreMultipler-2), experience 150", o);
        Assert.Contains("multiplier x3 (UI_ScoreMultipler-3), experience 300", o);
        Assert.Contains("cut-ins shown: Cutin0", o);                       // Surazal raised _uICutin
        Assert.Contains("milestone image Carnival10000", o);
        // The shoot-down count is taken from the live manager, so the label must match whatever
        // count this run reached.
        Assert.Contains("GUI: Experience Points: 300 | (600 and 1200 over OPShot Level up) | Air Shoot Down: " + GM._airShootDown, o);
        var d = Object.FindObjectOfType<ScoreDisplay>();
        // The front label is the back label's number in the "00" format: "000000140" parses to 140
        // and prints "140", while 0 would print "00".
        Assert.Equal(int.Parse(d.scoreTextBack.text).ToString("00"), d.scoreText.text);
        Assert.True(int.Parse(d.scoreText.text) > 10000);
    }

    [Fact]
    public void TimeUpShowsThePanelWithTheFailureVoiceFrozenUntilFinish()
    {
        // The three shows fall 150, 270 and 3690 frames after the opening.
        var o = Play("wait 150", "show", "wait 120", "show", "wait 3420", "show");
        // 120 frames lie between the first two shows and the clock moved exactly 2 s (01.533 to
        // 03.533), which is 60 frames a second.
        Assert.Contains("text infoRText: 00:01.533", o);
        Assert.Contains("text infoRText: 00:03.533", o);
        Assert.Contains("scene: Scene_TestRoom (time scale 0)", o);
        Assert.Contains("text displayText: TIME  UP!", o);
        Assert.Contains("[Audio] MusicManager: playerVoiceList11", o);
        Assert.True(GM._gameEnd);
        // Goes straight to the host without capturing output, because nothing printed after the
        // panel is checked.
        Host.Command("wait 240");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<TimeUpResult>());
    }

    [Fact]
    public void ACountDownClockRunsFromTheTotalAndEndsTheRunAtZero()
    {
        // No extra lines: only the opening runs, which leaves the clock in place to be set by
        // hand.
        Play();
        var timer = Object.FindObjectOfType<Timer_CountDown>();
        timer._countDownGame = true; timer._remainingTime = 60f;           // the field's default mode, as its Start sets it
        Run.More("wait 150");
        Assert.False(GM._gameEnd);
        // 150 frames at 60 a second take 2.5 s off 60, which leaves about 57.5 s, so the label
        // starts "00:5".
        Assert.StartsWith("00:5", timer._infoRText.text);
        // 0.05 s is 3 frames at 60 a second, so the 5 frames that follow are enough to reach zero.
        timer._remainingTime = 0.05f;
        Run.More("wait 5");
        Assert.True(GM._gameEnd);
        // The finish time holds the same "TIME  UP!" text (with two spaces) that the panel shows.
        Assert.Equal("TIME  UP!", GM._hiscore10millionTime);
    }

    [Fact]
    public void CompletionBoardIgnoresAnEarlyExitAndLaterLoadsTheTitle()
    {
        // Fire comes right after the board appears, which is the early exit the board must ignore.
        var o = Play("wait 3960", "show", "GamePlay/Fire");
        Assert.Contains("[BGM] BGM/BGM99-JingleStageClear2", o);
        foreach (var t in new[] { "tmp1: " + GM._airShootDown, "tmp2: 1", "tmp3: " + GM._experiencePoints, "tmp4: TIME  UP!", "tmp5: " + GM._score }) Assert.Contains("text " + t, o);
        Assert.False(Object.FindObjectOfType<GameCompletBoard>()._gameExitOK); // _ResultMusic not yet called
        Assert.Equal("Scene_TestRoom", Scene());
        // The board accepts an exit only after these 180 frames; the Fire that follows then loads
        // the title.
        Host.Command("wait 180");
        Assert.True(Object.FindObjectOfType<GameCompletBoard>()._gameExitOK);
        Host.Command("GamePlay/Fire");
        Assert.Equal("Scene_Title", Scene());
    }

    [Fact]
    public void ATreasureLostInTheFrameAnotherIsTakenLeavesTheStepAtZero()
    {
        // Stops at the third show of items.txt, where a treasure is in the scene.
        Items(3);
        var taken = Object.FindObjectOfType<ITEM_Treasure>();
        // The clone is a second treasure with the same components, used as the one that gets lost.
        var lost = Object.Instantiate(taken.gameObject);
        taken.transform.position = GameObject.Find("Player").transform.position;
        var get = taken.GetComponent<Animator>();
        var o = "";
        // Unity's overloaded == makes a destroyed object compare equal to null, so the loop ends
        // in the frame in which the picked-up treasure is destroyed.
        while (taken != null)
        {
            // Reads the state of layer 0 each frame; a normalizedTime of 1 or more means the
            // ITEM_Get clip has reached its end.
            var s = get.GetCurrentAnimatorStateInfo(0);
            if (s.IsName("ITEM_Get") && s.normalizedTime >= 1) lost.transform.position = new Vector3(0, -20, 0); // the frame ITEM_Get's end calls addScore
            // Advances one frame per pass and collects the output so the exception check covers
            // every frame.
            o += Run.More("wait 1");
        }
        // Assert.True(lost == null) relies on Unity's == so that a destroyed object counts as
        // null; Assert.Null would test only the C# reference.
        Assert.True(lost == null);                                          // lost below
        Assert.DoesNotContain("[Exception]", o);
        Assert.Equal(1, GM._bonusTablePoints);                             // 0, less two, held at 0; then one up
    }

    [Fact]
    public void AScriptsExceptionInAClipEventIsLoggedAndPlayGoesOn()
    {
        Items(3);
        var t = Object.FindObjectOfType<ITEM_Treasure>();
        // An empty score array makes the indexing inside addScore throw when the clip reaches its
        // end.
        t._myScore = new int[0];
        t.transform.position = GameObject.Find("Player").transform.position;
        var o = Run.More("wait 60");
        Assert.Contains("[Exception] IndexOutOfRangeException", o);        // addScore, at the ITEM_Get clip's end
        Assert.Null(Object.FindObjectOfType<ITEM_Treasure>());             // the clip's next call still ran
        // A shot fired afterwards shows that input and the shot pool still work after the
        // exception.
        Run.More("GamePlay/Fire", "wait 2");
        Assert.Contains(Object.FindObjectsOfType<PlayerMainShot>(), s => s.gameObject.activeSelf);
    }
    static string Scene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    // Rules the jobs rest on.
    [Fact]
    public void ScoreIsClampedToTheRunsMaxAndRankStepsTheMultipliers()
    {
        // The 150 frames take the run past the start animation before the manager's values are set
        // by hand.
        Play("wait 150");
        // Twice the run's maximum; one frame later the score is clamped back to 10,000,000.
        GM._score = 20000000;
        Host.Command("wait 1");
        Assert.Equal(10000000, GM._score);
        // Each tuple holds a rank, its expected enemy bullet multiplier and its expected speed
        // multiplier; for example, rank 225 expects 3 and 1.5.
        foreach (var (rank, bullet, speed) in new[] { (0, 1f, 1f), (55, 1.5f, 1f), (100, 2f, 1.25f), (225, 3f, 1.5f), (255, 3.5f, 2f) })
        {
            GM._gameRank = rank;
            Host.Command("wait 1");
            // The third argument compares the floats to 3 decimal places.
            Assert.Equal(bullet, GM._enemyBulletMultiplier, 3);
            Assert.Equal(speed, GM._rankSpeedMultipler, 3);
        }
    }

    [Fact]
    public void MultiplierPassesEachThresholdInOrderOneAFrame()
    {
        Play("wait 150");
        GM._experiencePoints = 350; // past 100 and 300, short of 600
        // Only one threshold is passed per frame: the first frame gives x2, the next gives x3, and
        // 350 stays short of 600, so x3 holds.
        Host.Command("wait 1");
        Assert.Equal(2, GM._scoreMultipler);
        Host.Command("wait 1");
        Assert.Equal(3, GM._scoreMultipler);
        Host.Command("wait 5");
        Assert.Equal(3, GM._scoreMultipler);
        Assert.True(Object.FindObjectOfType<UI_ScoreMultipler>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("UI_ScoreMultipler-3"));
    }

    [Fact]
    public void CutinsPlayInTurnAndWrapToTheFirst()
    {
        Play("wait 60");
        var shown = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 3; i++)
        {
            // Raising the flag asks for a cut-in, which appears on the next frame.
            GM._uICutin = true;
            Host.Command("wait 1");
            // Single() requires exactly one Animator under UI_Cutin at that moment; its name says
            // which cut-in is playing.
            shown.Add(Object.FindObjectOfType<UI_Cutin>().GetComponentsInChildren<Animator>().Single().name);
            Host.Command("wait 130");                                      // past the 2 s clip
        }
        // Three requests give Cutin0, Cutin1 and then Cutin0 again, so the turn wraps after two
        // cut-ins.
        Assert.Equal(new[] { "Cutin0", "Cutin1", "Cutin0" }, shown);
    }

    [Fact]
    public void TenMillionScoreEndsTheRunEarlyWithTheClockAsFinishTimeAndTheSuccessVoice()
    {
        Play("wait 150");
        // Exactly the run's maximum, which is enough to end the run early.
        GM._score = 10000000;
        var o = Run.More("wait 2");
        Assert.True(GM._gameEnd);
        // The finish time is the clock's own reading: 00 minutes, 01 seconds and three decimals.
        Assert.Matches(@"^00:01\.\d{3}$", GM._hiscore10millionTime);
        Assert.Equal(GM._hiscore10millionTime, Object.FindObjectOfType<TimeUpResult>().displayText.text);
        Assert.Contains("playerVoiceList5", o);
        Assert.Equal(0f, Time.timeScale);
    }
}
