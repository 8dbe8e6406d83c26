// Enemies: waves, kinds, bullets, hits, the boss and pools, through the start's own scene and input.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static readonly string[] Start = { "wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit", "wait 90" };
    static EnemyHP[] Foes(string name) => Object.FindObjectsOfType<EnemyHP>().Where(e => e.name.StartsWith(name)).ToArray();
    static void Hit(Component target, Collider2D shot) =>
        target.GetType().GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { shot });
    static Collider2D Shot(int damage)
    {
        var g = new GameObject("Shot") { tag = "PL_Weapons" };
        g.AddComponent<PLBulletDamage>().balletDamage = damage;
        return g.AddComponent<CircleCollider2D>();
    }

    // enemies.txt through the start, once; `show` outputs split apart (each begins with the scene line).
    static string played;
    static string Played() => played ??= Run.Play(File.ReadAllLines("../../../../../example/Play/enemies.txt").Where(l => !l.StartsWith("#")).ToArray());
    static string[] Shows() => Played().Split("scene: ");
    static void InOrder(string o, params string[] parts)
    {
        int at = 0;
        foreach (var p in parts) { at = o.IndexOf(p, at); Assert.True(at >= 0, p); }
    }

    [Fact]
    public void WavesAndSpawnersComeOneAfterAnother()
    {
        var s = Shows();
        Assert.Contains("Zako000(Clone) HP2 (-6, 13)", s[1]);
        Assert.Contains("Zako000(Clone) HP2 (-6, 10)", s[2]);            // moving down
        Assert.Contains("emitter lock True", s[4]);                        // second emitter past score 2000
        InOrder(Played(), "Wave_Snake(Clone)", "Wave_Mix(Clone)", "EnemySpawner2 x1", "EN_Zako0003(Clone) x2", "Big000_BigCore(Clone)", "Wave_Mid0001(Clone)");
        Assert.DoesNotContain("Wave011(Clone)", s[15]);                    // its spawners left the view: removed
        Assert.DoesNotContain("EN_Zako0006(Clone) x", Played());           // not acting at rank 100 or less
    }

    [Fact]
    public void KindsAndMidBossesMove()
    {
        var o = Played();
        InOrder(o, "[SE] SE/SFX32-Gattai", "Surazal0 HP16", "[SE] SE/SFX32-Gattai", "Surazal0 HP32", "Surazal0 HP0");
        InOrder(o, "Zako000a(Clone) at (-8, 9.7) rot (0 73 0)", "Zako000a(Clone) at (-4.7, 7) rot (0 33 0)");
        InOrder(o, "Spcl998_model(Clone) at (-0.7, 5.4)", "Spcl998_model(Clone) at (-0.7, 45.3)");
        InOrder(o, "SsGngSkelton(Clone) at (5.2, 10.3) rot (0 0 0) sprite sprites0", "SsGngSkelton(Clone) at (-0.8, 2.3) rot (0 0 0) sprite sprites3");
        InOrder(o, "SsGngDelaira HP12", "SsGngDelaira at (2.8, -0.3) rot (0 0 0) sprite sprites4", "Wave011(Clone) at (0, -12) rot (0 0 0) flipped");
        InOrder(o, "EN_Mid0001 HP6", "EN_Mid0001 HP0 (0, 9.6), EN_Mid0001_Wing HP2 (3.8, 9.7)", "EN_Mid0001_Wing HP0");
    }

    [Fact]
    public void EnemyBulletsFly()
    {
        var s = Shows();
        Assert.Contains("EnemyBullet(Clone) x3", s[7]);
        Assert.Contains("Kakinotane(Clone) x3", s[8]);
        Assert.Contains("NoRatateBullet(Clone) x3", s[8]);
        Assert.Contains("HomingMissile(Clone) at (0, -6.4) rot (0 0 180)", s[18]);
    }

    [Fact]
    public void ShotsKillEnemiesWithExplosionSEAndScore()
    {
        var o = Played();
        Assert.Contains("[SE] SE/SFX0c-EnemyHit1", o);
        Assert.Contains("[SE] SE/SFX24-EnExp05", o);
        Assert.Contains("[SE] SE/SFX85-HitInfGra", o);
        Assert.Contains("Bacula(Clone) HP1 (-1.8, 1)", o);                // infinite: hit, HP kept
        Assert.Contains("Explosion(Clone) x4", Shows()[6]);
        Assert.Contains("score 1750", Shows()[3]);
    }

    [Fact]
    public void BossBarStepsDownAndItsEndUnlocksTheEmitter()
    {
        var s = Shows();
        Assert.Contains("emitter lock True, score 8360", s[14]);
        InOrder(s[15] + s[16], "Bar HP2 (0.2, 7); score 9080", "Bar HP0 (0, 7); score 9410", "BarEffect(Clone) x3");
        Assert.Contains("emitter lock False", s[17]);
        Assert.Contains("EN_Mid0001 HP6", s[17]);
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
    public void PoolHandsOutCopiesUntilAllInUse()
    {
        Assert.Contains("shots in use 20/20", Shows().Last());
        Run.Play(Start);
        var pool = ObjectPoolCtrl.Instance;
        for (int i = 0; i < 4; i++) pool.GetObjectFromPool(1).SetActive(true);
        Assert.Null(pool.GetObjectFromPool(1));
        Assert.NotNull(pool.GetObjectFromPool(0));
        var single = Object.FindObjectOfType<ObjectPooledCtrl>();
        while (single.GetPooledObject() is GameObject s) s.SetActive(true);
        Assert.Equal(single.bulletCount, single.listOfPooledObjects.Count(b => b.activeSelf));
    }
}
