// Stage: scene controls, debug displays, screen/camera/capture/quit, backgrounds and map.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    static readonly string[] Play = { "wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit", "wait 70" };
    static string Run_(params string[] more) => Run.Play(Play.Concat(more).ToArray());
    static string More(params string[] lines)
    {
        var old = System.Console.Out; var w = new System.IO.StringWriter(); System.Console.SetOut(w);
        try { foreach (var l in lines) Host.Command(l); } finally { System.Console.SetOut(old); }
        return w.ToString();
    }
    static bool Active(string name) => GameObject.Find(name) != null;
    static string Text(string name) => GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text;

    [Fact]
    public void BoardActionCyclesBothBoardsAndReloadGoesToTitle()
    {
        var seen = new System.Collections.Generic.List<string>();
        Run_();
        for (int i = 0; i < 4; i++) { More("GamePlay/TimeAdd"); seen.Add((Active("StatusBoard1") ? "1" : "-") + (Active("StatusBoard2") ? "2" : "-")); }
        Assert.Equal(new[] { "1-", "-2", "12", "--" }, seen);
        var o = More("GamePlay/SceneReload");
        Assert.Contains("[Scene] Scene_Title", o);
        Assert.Equal("Scene_Title", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("HELLO  WORLD.", GameManager.instance._hiscore10millionTime);
    }

    [Fact]
    public void TimedBonusAddsTenTimesItemMultipleEachPeriod()
    {
        Run_();
        GameManager.instance._itemMultiples = 3;
        More("wait 1");
        int before = GameManager.instance._score;
        More("wait 6");
        Assert.Equal(before + 60, GameManager.instance._score);
        // Waits at zero while the player is dead, then pays on the first live frame.
        GameManager.instance._playerDeath = true;
        More("wait 10");
        Assert.Equal(before + 60, GameManager.instance._score);
        GameManager.instance._playerDeath = false;
        More("wait 1");
        Assert.Equal(before + 90, GameManager.instance._score);
    }

    [Fact]
    public void BoardsHideAtGameEndAndIgnoreTheAction()
    {
        Run_("GamePlay/TimeAdd");
        Assert.True(Active("StatusBoard1"));
        GameManager.instance._gameEnd = true;
        More("GamePlay/TimeAdd");
        Assert.False(Active("StatusBoard1") || Active("StatusBoard2"));
    }

    [Fact]
    public void DebugFpsAndPerformanceTexts()
    {
        Run_();
        var dbg = Object.FindObjectOfType<UI_DebugInfo>();
        Assert.Equal("Exp. 000000  StD. 000000\n\nGameRank.  001\nENBSpeed * 1.0\n\nOPMoveLock. True", Text("DebugInfo"));
        // Not rebuilt while the values stay; rebuilt once one changes.
        dbg._debugInfo.text = "kept";
        More("wait 1");
        Assert.Equal("kept", Text("DebugInfo"));
        GameManager.instance._airShootDown = 12;
        More("wait 1");
        Assert.StartsWith("Exp. 000000  StD. 000012", Text("DebugInfo"));
        Assert.Equal("FPS: 60.0", Text("FPSDisplay"));
        Assert.Matches(@"^Triangles : 12\nVertices  : 24\nTotal Memory : \d+ bytes\nMono Memory  : \d+ bytes\nActive Game Objects  : \d+", Text("PerformanceMonitor"));
        GameManager.instance._gameEnd = true;
        More("wait 1");
        Assert.False(Active("DebugInfo"));
    }

    [Fact]
    public void PerformanceFlagsGarbageCollection()
    {
        Run_();
        var junk = new byte[20_000_000];
        More("wait 1");
        System.GC.KeepAlive(junk); junk = null;
        System.GC.Collect();
        More("wait 1");
        Assert.Contains("GC OCCURRED!", Text("PerformanceMonitor"));
    }

    [Fact]
    public void WindowSizeAtStartAndCameraFollowsTheShip()
    {
        var o = Run_("hold GamePlay/Move 1 0", "wait 240");
        Assert.Contains("[Screen] 960 x 960 windowed", o);
        var cam = Camera.main.transform.position.x;
        Assert.Equal(17f / 3.3f, cam, 3);
        More("release GamePlay/Move", "hold GamePlay/Move -1 0", "wait 360");
        Assert.Equal(-17f / 3.3f, Camera.main.transform.position.x, 3);
    }

    [Fact]
    public void TitleQuitCapturesTheSceneThenQuits()
    {
        var o = Run.Play("wait 2", "Command/ButtonSubmit", "GamePlay/Navigate 0 -1", "GamePlay/Navigate 0 -1", "GamePlay/MusicSelectButton", "wait 10");
        var image = GameObject.Find("QuitImage").GetComponent<Image>();
        Assert.Equal(960, image.sprite.texture.width);
        Assert.DoesNotContain("Application.Quit", o);
        Assert.Contains("Application.Quit", More("wait 200"));
    }

    [Fact]
    public void BackgroundsAndMapMove()
    {
        Run_("wait 60");
        // 132 frames after the scene's first, 72 after the map came in (at the board's end).
        Assert.Equal(-0.5f * 72 / 60, GameObject.Find("Map").transform.position.y, 2);
        Assert.Equal(20f - 2f * 132 / 60, GameObject.Find("ScrollBG").transform.position.y, 2);
        Assert.Equal(-0.04f * 132 / 60, GameObject.Find("StopBG").transform.position.y, 2);
        Assert.Equal(0.5f * 132 / 60, GameObject.Find("ScrollTexture").GetComponent<Renderer>().material.mainTextureOffset.y, 2);
        Assert.False(Active("MapControlerBack")); // flown up past its end
        Assert.False(Active("BulletHit") || Active("ExpUp") || Active("TreasureStar")); // systems stopped
        Assert.NotNull(GameObject.Find("BackGround_Star"));
        var stars = GameObject.Find("BackGround_Star").GetComponent<ParticleSystem>();
        GameManager.instance._playerSpeed = 2;
        More("wait 1");
        Assert.Equal((4f, 16f, 100f), (stars.simulationSpeed, stars.GetComponent<ParticleSystemRenderer>().lengthScale, GameManager.instance._ExpScrollMultiple));
        GameManager.instance._playerSpeed = 7;
        More("wait 1");
        Assert.Equal((1f, 0.1f, 1f), (stars.simulationSpeed, stars.startSize, GameManager.instance._ExpScrollMultiple));
    }

    [Fact]
    public void GameEndFadesTheMapOnceThenHidesIt()
    {
        Run_();
        var ground = GameObject.Find("MapGround").GetComponent<Renderer>();
        GameManager.instance._gameEnd = true;
        More("wait 91");
        Assert.All(ground.materials, m => Assert.Equal(0.5f, m.color.a, 1));
        Assert.True(Object.FindObjectOfType<WarpEffectMap>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GameComplete"));
        More("wait 95");
        Assert.False(ground.gameObject.activeSelf);
        // Enabled again while the game is over, it hides at once.
        ground.gameObject.SetActive(true);
        Assert.False(ground.gameObject.activeSelf);
    }
}
