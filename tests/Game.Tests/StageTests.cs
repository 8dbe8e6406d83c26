// Stage: scene controls, debug displays, screen/camera/capture/quit, backgrounds and map.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    /// <summary>
    /// The opening plus 70 frames, which runs past the start animation.
    /// </summary>
    static readonly string[] Play = { "wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit", "wait 70" };
    /// <summary>
    /// Plays the opening followed by the given lines on a fresh host.
    /// </summary>
    static string Run_(params string[] more) => Run.Play(Play.Concat(more).ToArray());
    /// <summary>
    /// GameObject.Find skips inactive objects, so this is false both for a hidden board and for a
    /// missing one.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;
    static string Text(string name) => GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text;

    [Fact]
    public void BoardsCycleTimedBonusPaysAndReloadGoesToTitle()
    {
        Run_();
        var seen = "";
        // Records both boards after each TimeAdd press; four presses go through board 1, board 2,
        // both and none.
        for (int i = 0; i < 4; i++) { Run.More("GamePlay/TimeAdd"); seen += (Active("StatusBoard1") ? "1" : "-") + (Active("StatusBoard2") ? "2" : "-") + " "; }
        Assert.Equal("1- -2 12 -- ", seen);
        Run.More("wait 360"); // the soda bar (y 14, speed -2) sinks onto the ship: item multiple x1
        Assert.Equal(1, GameManager.instance._itemMultiples);
        int before = GameManager.instance._score;
        Run.More("wait 6"); // 10 x 1 every 3 frames
        // 6 frames at 10 points times 1 every 3 frames add 20.
        Assert.Equal(before + 20, GameManager.instance._score);
        // Reloading prints the title scene's load, and the finish time is reset to its start text.
        Assert.Contains("[Scene] Scene_Title", Run.More("GamePlay/SceneReload"));
        Assert.Equal("HELLO  WORLD.", GameManager.instance._hiscore10millionTime);
    }

    [Fact]
    public void DebugFpsAndPerformanceTexts()
    {
        // Only 10 frames in: rank 0, experience 0 and the option lock still on.
        Run.Play("wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit", "wait 10");
        Assert.Equal("Exp. 000000  StD. 000000\n\nGameRank.  000\nENBSpeed * 1.0\n\nOPMoveLock. True", Text("DebugInfo"));
        // Not rebuilt while its values stay; rebuilt once the rank rises as play starts.
        GameObject.Find("DebugInfo").GetComponent<TMPro.TMP_Text>().text = "kept";
        // One more frame with unchanged values leaves the hand-set text untouched.
        Run.More("wait 1");
        Assert.Equal("kept", Text("DebugInfo"));
        Run.More("wait 60");
        Assert.Contains("GameRank.  001", Text("DebugInfo"));
        // The frame step is fixed, so the display reads exactly 60.0.
        Assert.Equal("FPS: 60.0", Text("FPSDisplay"));
        Assert.Matches(@"^Triangles : 12\nVertices  : 24\nTotal Memory : \d+ bytes\nMono Memory  : \d+ bytes\nActive Game Objects  : \d+", Text("PerformanceMonitor"));
        // About 20 MB kept alive across one frame and then collected, so the monitor sees a
        // collection between frames.
        var junk = new byte[20_000_000];
        Run.More("wait 1");
        System.GC.KeepAlive(junk); junk = null;
        System.GC.Collect();
        Run.More("wait 1");
        Assert.Contains("GC OCCURRED!", Text("PerformanceMonitor"));
    }

    [Fact]
    public void AWholeGameRunsToTheBoardAndTheTitle()
    {
        // game.txt plays a whole game; the run must print no exception and end on the title.
        var o = Run.Play(Run.Input("game.txt"));
        Assert.DoesNotContain("[Exception]", o);
        Assert.Contains("text tmp4: TIME  UP!", o);
        Assert.Equal("Scene_Title", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WindowSizeCameraAtBothClampsCaptureAndQuit()
    {
        // 180 frames of holding right reach the ship's x clamp.
        var o = Run_("hold GamePlay/Move 1 0", "wait 180");
        Assert.Contains("[Screen] 960 x 960 windowed", o);
        // The camera follows at the ship's x divided by 3.3: 17 / 3.3 is about 5.152, and -17 /
        // 3.3 is about -5.152 at the left edge.
        Assert.Equal(17f / 3.3f, Camera.main.transform.position.x, 3);
        Run.More("release GamePlay/Move", "hold GamePlay/Move -1 0", "wait 300");
        Assert.Equal(-17f / 3.3f, Camera.main.transform.position.x, 3);
        // From the title: options, two rows down, then MusicSelectButton, which starts quitting.
        o = Run.More("release GamePlay/Move", "GamePlay/SceneReload", "wait 2", "Command/ButtonSubmit",
            "GamePlay/Navigate 0 -1", "GamePlay/Navigate 0 -1", "GamePlay/MusicSelectButton", "wait 10");
        // The quit image is a capture of the 960-wide window.
        Assert.Equal(960, GameObject.Find("QuitImage").GetComponent<Image>().sprite.texture.width);
        Assert.DoesNotContain("Application.Quit", o);
        // Quitting is not immediate; it comes within the next 200 frames.
        Assert.Contains("Application.Quit", Run.More("wait 200"));
    }

    [Fact]
    public void BackgroundsMoveParticlesEndAndMapFadesAtGameEnd()
    {
        // Two Speed presses raise the star, trail and scroll values checked below.
        Run_("wait 60", "GamePlay/Speed", "GamePlay/Speed");
        // 136 frames after the scene's first, 76 after the map came in (at the board's end).
        Assert.Equal(-0.5f * 76 / 60, GameObject.Find("Map").transform.position.y, 2);
        // From 20 at -2 a second for 136 frames, which is about 15.467.
        Assert.Equal(20f - 2f * 136 / 60, GameObject.Find("ScrollBG").transform.position.y, 2);
        // At -0.04 a second for 136 frames, which is about -0.091.
        Assert.Equal(-0.04f * 136 / 60, GameObject.Find("StopBG").transform.position.y, 2);
        // The texture offset grows by 0.5 a second, which is about 1.133 after 136 frames.
        Assert.Equal(0.5f * 136 / 60, GameObject.Find("ScrollTexture").GetComponent<Renderer>().material.mainTextureOffset.y, 2);
        Assert.False(Active("MapControlerBack") || Active("BulletHit") || Active("ExpUp")); // past its end; systems stopped
        var stars = GameObject.Find("BackGround_Star").GetComponent<ParticleSystem>();
        Assert.Equal((4f, 16f, 100f), (stars.simulationSpeed, stars.GetComponent<ParticleSystemRenderer>().lengthScale, GameManager.instance._ExpScrollMultiple));
        // The clock's end: the map fades its materials, the warp plays GameComplete, then the ground hides.
        var ground = GameObject.Find("MapGround").GetComponent<Renderer>();
        // 3850 frames reach the clock's end; every material of the ground is then partway through
        // its fade.
        Run.More("wait 3850");
        Assert.All(ground.materials, m => Assert.InRange(m.color.a, 0.1f, 0.9f));
        Assert.True(Object.FindObjectOfType<WarpEffectMap>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GameComplete"));
        // 400 more frames let the fade and the warp finish, and the ground is hidden.
        Run.More("wait 400");
        Assert.False(ground.gameObject.activeSelf);
        ground.gameObject.SetActive(true); // enabled again while the game is over, it hides at once
        Assert.False(ground.gameObject.activeSelf);
    }
}
