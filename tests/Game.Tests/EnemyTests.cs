// Enemies: waves, kinds, bullets, hits, the boss and pools, through the start's own scene and input.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static readonly string[] Start = { "wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit", "wait 90" };
    static EnemyHP[] Foes(string name) => Object.FindObjectsOfType<EnemyHP>().Where(e => e.name.StartsWith(name)).ToArray();
    /// <summary>
    /// The private OnTriggerEnter2D is invoked through reflection, so a hit lands whatever the
    /// positions are and without a physics step.
    /// </summary>
    static void Hit(Component target, Collider2D shot) =>
        target.GetType().GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { shot });
    static Collider2D Shot(int damage)
    {
        // The shot carries the tag and the damage component that the hit handler reads, and its
        // collider is returned because the handler takes a Collider2D.
        var g = new GameObject("Shot") { tag = "PL_Weapons" };
        g.AddComponent<PLBulletDamage>().balletDamage = damage;
        return g.AddComponent<CircleCollider2D>();
    }

    // enemies.txt through the start, once; `show` outputs split apart (each begins with the scene line).
    static string played;
    /// <summary>
    /// The result is cached in a static field, so enemies.txt is played once and every test that
    /// reads it shares that one output.
    /// </summary>
    static string Played() => played ??= Run.Play(Run.Input("enemies.txt"));
    /// <summary>
    /// Element 0 is whatever was printed before the first show, and element 1 is the first show.
    /// </summary>
    static string[] Shows() => Played().Split("scene: ");
    static void InOrder(string o, params string[] parts)
    {
        int at = 0;
        // Each part is searched for from where the previous one was found, so the parts must
        // appear in that order; a part may match at the same position as the one before it.
        foreach (var p in parts) { at = o.IndexOf(p, at); Assert.True(at >= 0, p); }
    }

    /// <summary>
    /// Only distinct captures are kept, so a length above 1 means the captured value took at least
    /// two different values during the run.
    /// </summary>
    static string[] All(string o, string pattern) => Regex.Matches(o, pattern).Select(m => m.Groups[1].Value).Distinct().ToArray();
    /// <summary>
    /// If the pattern does not match, the empty capture makes float.Parse throw.
    /// </summary>
    static float Num(string o, string pattern) => float.Parse(Regex.Match(o, pattern).Groups[1].Value, CultureInfo.InvariantCulture);

    [Fact]
    public void WavesAndSpawnersComeOneAfterAnother()
    {
        var s = Shows();
        // The y of the Zako000 at x -6 is lower in the second show than in the first, so it has
        // moved down between the two shows.
        Assert.True(Num(s[2], @"Zako000\(Clone\) HP2 \(-6, ([\d.-]+)") < Num(s[1], @"Zako000\(Clone\) HP2 \(-6, ([\d.-]+)"));
        Assert.Contains(s, x => x.Contains("emitter lock True") && x.Contains("Surazal0"));    // second emitter past score 2000
        InOrder(Played(), "Wave_Snake(Clone)", "Big000_BigCore(Clone)");                    // each emitter's waves in turn
        InOrder(Played(), "Surazal0", "Wave_Mix(Clone)", "EnemySpawner2 x1", "EN_Zako0003(Clone)", "Wave_Mid0001(Clone)");
        Assert.Contains(s, x => x.Contains("Wave011(Clone)"));
        Assert.DoesNotContain(s.First(x => x.Contains("EN_Mid0001 HP6")), "Wave011(Clone)"); // its spawners left the view: removed
        Assert.DoesNotContain("EN_Zako0006(Clone) x", Played());                             // not acting at rank 100 or less
    }

    [Fact]
    public void ASecondTestRoomSpawnsEachWaveSlotOnce()
    {
        Run.Play(Start.Concat(new[] { "GamePlay/SceneReload", "wait 5", "Command/ButtonSubmit", "GamePlay/ButtonSubmit", "wait 150" }).ToArray());
        // Heights are rounded to tenths of a unit, so two enemies spawned into one slot give equal
        // values and the distinct count drops.
        var ys = Foes("Zako000").Select(e => Mathf.Round(e.transform.position.y * 10)).ToArray();
        Assert.True(ys.Length > 1);
        Assert.Equal(ys.Length, ys.Distinct().Count()); // one enemy a slot, not two side by side
    }

    [Fact]
    public void KindsAndMidBossesMove()
    {
        var o = Played();
        InOrder(o, "[SE] SE/SFX32-Gattai", "Surazal0 HP16", "[SE] SE/SFX32-Gattai", "Surazal0 HP32", "Surazal0 HP0");
        InOrder(o, "EN_Mid0001 HP6", "EN_Mid0001 HP0", "EN_Mid0001_Wing HP2", "EN_Mid0001_Wing HP0");
        Assert.Contains("flipped", o);
        foreach (var p in new[] { @"Zako000a\(Clone\) at [^)]*\) rot \(0 (\d+)", @"Bacula\(Clone\) at [^)]*\) rot \((\d+)",
                                  @"SsGngSkelton\(Clone\) at [^)]*\) rot [^)]*\) sprite (\w+)", @"SsGngDelaira at [^)]*\) rot [^)]*\) sprite (\w+)", @"EN_Zako0021\(Clone\) HP\d \(([\d.-]+)" })
            Assert.True(All(o, p).Length > 1, p);                                             // turning, flying, changing
    }

    [Fact]
    public void EnemyBulletsFly()
    {
        foreach (var b in new[] { "EnemyBullet(Clone)", "Kakinotane(Clone)", "NoRatateBullet(Clone)", "HomingMissile(Clone) at" })
            Assert.Contains(b, Played());
    }

    [Fact]
    public void ShotsKillEnemiesWithExplosionSEAndScore()
    {
        var o = Played();
        foreach (var se in new[] { "SFX0c-EnemyHit1", "SFX24-EnExp05", "SFX85-HitInfGra" }) Assert.Contains("[SE] SE/" + se, o);
        Assert.Contains(Shows(), x => x.Contains("Explosion(Clone)") && x.Contains("HP0"));
        Assert.DoesNotContain(Regex.Matches(o, @"InfTarget\(Clone\) HP(\d)"), m => m.Groups[1].Value != "5");
        // Takes the score from the last emitter line, which is the end of the run.
        Assert.True(int.Parse(Regex.Matches(o, @"emitter lock \w+, score (\d+)").Last().Groups[1].Value) > 10000);
    }

    [Fact]
    public void BossBarStepsDownAndItsEndUnlocksTheEmitter()
    {
        var o = Played();
        Assert.Contains(Shows(), x => x.Contains("emitter lock True") && x.Contains("Bar HP3"));
        InOrder(o, "Big000_BigCore(Clone)", "Bar HP2", "BarEffect(Clone)", "Bar HP0", "emitter lock False");
        // Num reads the first match of each pattern, so this is the score gained between the bar
        // first showing HP3 and it first reaching HP0.
        Assert.True(Num(o, @"Bar HP0 [^;]*; score (\d+)") - Num(o, @"Bar HP3 [^;]*; score (\d+)") >= 300);
    }

    [Fact]
    public void EnemyHPInvincibleInfiniteAndFloor()
    {
        Run.Play(Start);
        var e = new GameObject("E").AddComponent<EnemyHP>();
        e._enemyHP = 3; e.invincibleDuration = 0.5f;
        Hit(e, Shot(1));
        Assert.Equal(2, e._enemyHP);
        Hit(e, Shot(1));
        Assert.Equal(2, e._enemyHP);          // invincible span
        // The frame counts in these tests fit 60 frames a second: 31 frames is just past 0.5 s,
        // 301 just past 5 s, and 13 just past 0.2 s, which is 12 frames.
        Engine.Run(31);
        e._infTarget = true;
        Hit(e, Shot(1));
        Assert.Equal(2, e._enemyHP);          // infinite target
        e._infTarget = false;
        Hit(e, Shot(5));
        Assert.Equal(0, e._enemyHP);          // floored at 0
    }

    [Fact]
    public void BigCoreInvulnerableSpans()
    {
        Run.Play(Start);
        var g = new GameObject("Core");
        // The object is kept inactive while its components and private explosion field are set up,
        // and then activated.
        g.SetActive(false);
        g.AddComponent<Animator>();
        var core = g.AddComponent<BigCore_Core>();
        typeof(BigCore_Core).GetField("_coreExplosion", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(core, new GameObject("Exp"));
        g.SetActive(true);
        Hit(core, Shot(1));
        Assert.Equal(10, core._myHP);         // first 5 s
        Engine.Run(301);
        Hit(core, Shot(1));
        Hit(core, Shot(1));
        Assert.Equal(9, core._myHP);          // 0.2 s after a hit
        Engine.Run(13);
        Hit(core, Shot(1));
        Assert.Equal(8, core._myHP);
    }

    [Fact]
    public void Zako000aTurnsDownAfterItsSidewaysStepsAndWrapsOnceAtTheEdge()
    {
        Run.Play(Start);
        var g = new GameObject("Z");
        g.transform.position = new Vector3(21, 8, 0);
        g.AddComponent<EnemyHP>()._moveStart = true;
        // The private speed field is set through reflection on the newly added Zako000a.
        typeof(Zako000a).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g.AddComponent<Zako000a>(), 6f);
        int flips = 0; float lastX = 21, lowest = 8;
        for (int i = 0; i < 600; i++)
        {
            Engine.Run(1);
            var p = g.transform.position;
            // A sign change of x counts one wrap, starting from x 21.
            if (Mathf.Sign(p.x) != Mathf.Sign(lastX)) flips++;
            lastX = p.x; lowest = Mathf.Min(lowest, p.y);
        }
        Assert.True(lowest < -14);                    // sideways for 40 steps, then back down
        Assert.True(g.transform.position.y > lowest); // and up for good
        Assert.Equal(1, flips);                       // past x 22 it comes in from the other side, once
    }

    [Fact]
    public void EN_Mid0001WatchesAnAssignedEnemyHP()
    {
        Run.Play(Start);
        var watched = new GameObject("Core").AddComponent<EnemyHP>();
        var g = new GameObject("Mid");
        g.SetActive(false);
        var wing = new GameObject("Wing"); wing.transform.SetParent(g.transform); wing.SetActive(false);
        var hatch = new GameObject("Hatch"); hatch.transform.SetParent(g.transform);
        var mid = g.AddComponent<EN_Mid0001>();
        mid.enemyHP = watched; mid.targetGameObject = wing; mid.inactiveGameObject0 = hatch;
        // The wing, hatch and watched HP are assigned while the object is inactive, and the object
        // is activated only afterwards.
        g.SetActive(true);
        Engine.Run(2);
        Assert.True(hatch.activeSelf);
        // Marking the watched HP destroyed should make the mid-boss show the wing and hide the
        // hatch on the next frame.
        watched._destroyed = true;
        Engine.Run(1);
        Assert.True(wing.activeSelf);
        Assert.False(hatch.activeSelf);
    }

    [Fact]
    public void PoolHandsOutCopiesUntilAllInUse()
    {
        Assert.Contains("shots in use 20/20", Shows().Last());
        Run.Play(Start);
        var pool = ObjectPoolCtrl.Instance;
        for (int i = 0; i < 4; i++) pool.GetObjectFromPool(1).SetActive(true);
        // Pool 1 has run out after four objects, while pool 0 still hands out objects.
        Assert.Null(pool.GetObjectFromPool(1));
        Assert.NotNull(pool.GetObjectFromPool(0));
        var single = Object.FindObjectOfType<ObjectPooledCtrl>();
        while (single.GetPooledObject() is GameObject s) s.SetActive(true);
        Assert.Equal(single.bulletCount, single.listOfPooledObjects.Count(b => b.activeSelf));
    }
}
