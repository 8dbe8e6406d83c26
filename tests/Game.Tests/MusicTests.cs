// Music and sound across scenes: MusicManager, the medley, the looping section, voice and system SE.
using System.Linq;
using KanKikuchi.AudioManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MusicTests
{
    /// <summary>Title: options, BGM row, left from 0 `lefts` times (0 -> 4 -> 3 ...), back, PLAY.</summary>
    static string Play(int lefts, params string[] more) =>
        Run.Play(new[] { "Command/ButtonSubmit", "GamePlay/Navigate 0 -1", "GamePlay/MusicSelectButton", "GamePlay/Navigate 0 -1" }
            .Concat(Enumerable.Repeat("GamePlay/Navigate -1 0", lefts))
            .Concat(new[] { "GamePlay/Cancel", "wait 130", "GamePlay/ButtonSubmit", "wait 10" }).Concat(more).ToArray());

    [Fact]
    public void OneMusicManagerKeepsTheSelectionAndResetsHudsonSeAtTheTitle()
    {
        // Two lefts from 0 go 0, 4, 3, so selection 3 is played.
        Play(2);
        Assert.True(MusicManager.instance._hudsonSE);
        // Loads the title directly; the 2 frames that follow let the load finish.
        SceneManager.LoadScene("Scene_Title");
        Host.Command("wait 2");
        // After the title loads there is still one manager, with the selection it kept.
        Assert.Single(Object.FindObjectsOfType<MusicManager>());
        Assert.Equal(3, MusicManager.instance._bgmSelectNumber);
        Assert.False(MusicManager.instance._hudsonSE);
    }

    [Fact]
    public void MedleyStepsToTheNextTrackAtEachThreshold()
    {
        Play(2);
        Assert.Equal(new[] { "SOLDIERBLADEMedley_0" }, BGMManager.Instance.GetCurrentAudioNames());
        // 999 stays on track 0, just under the 1000 step; 1000 moves to track 1 and 3000 to track
        // 2.
        foreach (var (score, track) in new[] { (999, 0), (1000, 1), (3000, 2) })
        {
            GameManager.instance._score = score;
            // 70 frames give the medley time to switch to the track for the score.
            Host.Command("wait 70");
            Assert.Equal(new[] { "SOLDIERBLADEMedley_" + track }, BGMManager.Instance.GetCurrentAudioNames());
        }
    }

    [Fact]
    public void LoopingSectionJumpsBackFromItsEnd()
    {
        // Four lefts from 0 end on selection 1; the 240 frames let the looping section start.
        Play(4, "wait 240");
        var loop = GameObject.Find("BGM_AShootingStar_Loop").GetComponent<AudioSource>();
        loop.pitch = 1.1f;                                               // the sound runs ahead of the frame clock
        float last = loop.time;
        // Stops at the first frame in which the time goes backwards, or after 120 frames; last
        // keeps the time just before the jump.
        for (int i = 0; i < 120 && loop.time >= last; i++) { last = loop.time; Host.Command("wait 1"); }
        // The jump leaves from about 4 s and lands at about 2 s.
        Assert.InRange(last, 3.9f, 4.05f);
        Assert.InRange(loop.time, 2f, 2.1f);
        for (int i = 0; i < 60; i++) { last = loop.time; Host.Command("wait 1"); Assert.True(loop.time > last); } // no second jump
    }

    [Theory]
    [InlineData(true, 3, true)]
    [InlineData(false, 3, true)]
    [InlineData(true, 25, false)]
    public void VoiceAndSystemSeStopTheEffectsAndPlayByIndex(bool voice, int index, bool plays)
    {
        // With zero lefts, selection 0 stays.
        Play(0);
        var mm = MusicManager.instance;
        // An effect is started first so that stopping it can be seen.
        SEManager.Instance.Play("SE/Effect");
        // Console output is redirected to capture the line the manager prints.
        var sw = new System.IO.StringWriter(); var old = System.Console.Out; System.Console.SetOut(sw);
        if (voice) mm._PlayerVoice(index); else mm._PlayerSystemSE(index);
        System.Console.SetOut(old);
        Assert.Equal(plays, (voice ? mm.voiceAudioSource : mm.systemSEAudioSource).isPlaying);
        // When a sound plays, the running effect has been stopped; index 25 plays nothing and
        // leaves the effect running.
        Assert.Equal(plays, !SEManager.Instance.IsPlaying());
        Assert.Equal(plays, sw.ToString().Contains("[Audio] MusicManager: " + (voice ? "playerVoiceList" : "systemSEList") + index));
    }
}
