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

    [Fact]
    public void WavesComeMoveAndFire()
    {
        Run.Play(Start);
        var y0 = Foes("Zako000").Select(e => e.transform.position.y).ToArray();
        Run.Play(Start.Concat(new[] { "wait 30" }).ToArray());
        Assert.True(Foes("Zako000").Length > y0.Length && Foes("Zako000")[0].transform.position.y < y0[0]);
        Run.Play(Start.Concat(new[] { "wait 900" }).ToArray());
        Assert.NotEmpty(Foes("Snake"));
        Assert.NotEmpty(Object.FindObjectsOfType<ENBullet000>());
    }

    [Fact]
    public void ShotsKillEnemiesAndTheBossUnlocksTheEmitter()
    {
        var o = Run.Play(File.ReadAllLines("../../../../../example/Play/enemies.txt").Where(l => !l.StartsWith("#")).ToArray());
        Assert.Contains("[SE] SE/SFX0c-EnemyHit1", o);
        Assert.Contains("[SE] SE/SFX24-EnExp05", o);
        Assert.Contains("[SE] SE/SFX85-HitInfGra", o);
        Assert.Contains("Bar HP", o);
        Assert.Contains("systemSEList11", o);
        Assert.False(GameManager.instance._enemyEmitterLock);
        Assert.True(GameManager.instance._score >= 100 + 300);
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
