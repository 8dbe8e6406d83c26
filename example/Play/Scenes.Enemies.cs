// Scene_TestRoom: the enemy waves, enemies, bullets and the boss, as the scene and its prefabs hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Host
{
    static GameObject Prefab(GameObject g) { g.SetActive(false); return Engine.Prefab(g); }
    static RuntimeAnimatorController Clip(string name, float length) =>
        new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = name, length = length } } };
    /// <summary>An enemy prefab: sprite, trigger collider, animator, EnemyHP (moving from the start) and the given scripts.</summary>
    static GameObject Enemy(string name, int hp, GameObject explosion, string tag, params Type[] scripts)
    {
        var g = Make(name, null, tag);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<CircleCollider2D>().isTrigger = true;
        g.AddComponent<Animator>();
        var h = g.AddComponent<EnemyHP>();
        h._enemyHP = hp; h.explosionPrefab = explosion; h._moveStart = true;
        foreach (var t in scripts) g.AddComponent(t);
        return g;
    }
    static bool timerHooked;
    static void Every(Action a) => At(1, () => { a(); Every(a); });
    /// <summary>Runs `act` once for each object of type T that comes alive (its animation events start with it).</summary>
    static void OnNew<T>(Action<T> act) where T : Component
    {
        var seen = new HashSet<T>();
        Every(() => { foreach (var c in Object.FindObjectsOfType<T>()) if (seen.Add(c)) act(c); });
    }

    static void BuildEnemies(Transform canvas)
    {
        // Until the ship's builder gives its shot a damaging bullet child, the shot gets one here.
        var shot = GameObject.Find("PlayerShotPool")?.GetComponent<ObjectPooledCtrl>()?.PooledObject;
        if (shot != null && shot.GetComponentInChildren<PLBulletDamage>(true) == null)
        {
            var b = Make("PlayerBullet", shot.transform, "PL_Weapons");
            b.AddComponent<CircleCollider2D>().isTrigger = true;
            b.AddComponent<Bullet00>();
            b.AddComponent<PLBulletDamage>()._spawnPosition = b.transform;
            Fill(b.GetComponent<PLBulletDamage>());
            var ms = shot.GetComponent<PlayerMainShot>();
            if ((float)ms.GetType().GetField("_speed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ms) == 0) Set(ms, "_speed", 40f);
        }

        // Until the items' builder sets its timer, a count-down that would end the run at once counts up here.
        if (!timerHooked) { timerHooked = true; UnityEngine.SceneManagement.SceneManager.sceneLoaded += (sc, m) => { var t = Object.FindObjectOfType<Timer_CountDown>(); if (t && t._countDownGame && t._remainingTime == 0) t._countDownGame = false; }; }

        // Object pool of hit effects (0 green, 1 red), handed out to the shots by index.
        var hit = Make("HitEffect");
        hit.AddComponent<Animator>().runtimeAnimatorController = Clip("EF_Hit", 0.25f);
        Set(hit.AddComponent<EF_ExpToParentDeactivate>(), "_effectOnly", true);
        var pools = Add<ObjectPoolCtrl>("ObjectPoolCtrl");
        Prefab(hit);
        pools.objectPoolItems = new List<ObjectPoolCtrl.ObjectPoolItem> {
            new ObjectPoolCtrl.ObjectPoolItem { objectToPool = hit, poolSize = 4 },
            new ObjectPoolCtrl.ObjectPoolItem { objectToPool = hit, poolSize = 4 } };

        var exp = Make("Explosion");
        exp.AddComponent<Animator>().runtimeAnimatorController = Clip("EF_Exp003AirS5B1", 0.5f);
        exp.AddComponent<EF_ExpToParentDeactivate>();
        exp.AddComponent<RF_Exp003AirS5B1>();
        Prefab(exp);

        var bullet = Enemy("EnemyBullet", 1, exp, "AIREnemy", typeof(ENBullet000));
        bullet.GetComponent<EnemyHP>()._noHitChara = true;
        bullet.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Prefab(bullet);

        // Wave 1: five Zako000 from alternating sides; wave 2: three snakes at random x that fire.
        var zako = Enemy("Zako000", 2, exp, "AIREnemy", typeof(Zako000), typeof(Zako000Move));
        Set(zako.GetComponent<Zako000>(), "speed", 6f);
        var snake = Enemy("Snake", 3, exp, "AIREnemy", typeof(SnakeMovement), typeof(EN_BulletMove001));
        snake.GetComponent<SnakeMovement>().amplitude = 3;
        snake.GetComponent<SnakeMovement>().speed = 2;
        var gun = snake.GetComponent<EN_BulletMove001>();
        gun.prefabToSpawn = bullet; gun._bulletPosition = snake;
        Set(gun, "_timeShoot", true);
        var wave1 = Add<EnemyWave>("Wave_Zako000").gameObject;
        wave1.AddComponent<Animator>();
        var w1 = wave1.GetComponent<EnemyWave>();
        w1.spawnPoint = new Vector2(6, 16); w1.prefabs = new List<GameObject> { zako, zako, zako, zako, zako };
        Set(w1, "_ChangeOutput", true);
        var wave2 = Add<EnemyWave>("Wave_Snake").gameObject;
        wave2.AddComponent<Animator>();
        var w2 = wave2.GetComponent<EnemyWave>();
        w2._randomSpawnPoint = new Vector2(8, 16); w2.prefabs = new List<GameObject> { snake, snake, snake };
        Set(w2, "_randomOutput", true);

        // Wave 3: the boss, with two guns, a core and a damage bar.
        var boss = Make("Big000_BigCore");
        boss.AddComponent<Animator>();
        boss.AddComponent<EN_DestroyInactive>();
        var guns = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            guns[i] = Make("BulletPosition" + i, boss.transform);
            guns[i].transform.localPosition = new Vector3(i * 4 - 2, -2, 0);
            var g = guns[i].AddComponent<EN_BulletMove001>();
            g.prefabToSpawn = bullet; g._bulletPosition = guns[i];
        }
        Set(boss.AddComponent<Big000_BigCore>(), "_BulletPositionObject", guns);
        var core = Make("Core", boss.transform, "AIREnemy");
        core.AddComponent<Animator>();
        core.AddComponent<SpriteRenderer>();
        core.AddComponent<CircleCollider2D>().isTrigger = true;
        Fill(core.AddComponent<BigCore_Core>(), 2);
        var bar = Enemy("Bar", 3, exp, "AIREnemy", typeof(BigCore_Bar));
        bar.transform.SetParent(boss.transform, false);
        bar.transform.localPosition = new Vector3(0, -1, 0);
        bar.GetComponent<EnemyHP>()._ActionRange = false;
        var barEffect = Make("BarEffect");
        barEffect.AddComponent<Animator>().runtimeAnimatorController = Clip("EF_Bar", 0.25f);
        Set(barEffect.AddComponent<EF_ExpToParentDeactivate>(), "_effectOnly", true);
        bar.GetComponent<BigCore_Bar>().objectToSpawn = Prefab(barEffect);
        Fill(bar.GetComponent<BigCore_Bar>(), 4);

        Add<EN_Generator>("EN_Generator").waves = new[] { Prefab(wave1), Prefab(wave2), Prefab(boss) };
        Prefab(zako); Prefab(snake);

        // An emitter of infinite targets that drift down through the ship's line of fire.
        var inf = Enemy("InfTarget", 5, exp, "InfObject", typeof(TestEnemy));
        inf.GetComponent<EnemyHP>()._infTarget = true;
        inf.GetComponent<TestEnemy>().moveSpeed = 8;
        var em = Add<EN_TestEmitter>("EN_TestEmitter");
        em.objectToSpawn = Prefab(inf); em.minX = -1; em.maxX = 1; em.spawnY = 16; em.spawnInterval = 12;

        // Animation events: a wave's clip spawns its enemies one by one and then marks them all out;
        // an explosion's clip plays its SE and then lets the enemy hide its other parts; the boss's
        // entry calls the core's voice, and its destroy clip ends by removing it.
        OnNew<EnemyWave>(w =>
        {
            for (int i = 0; i < w.prefabs.Count; i++) At(20 * i, () => Invoke(w, w.name.StartsWith("Wave_Snake") ? "RandomSpawnNext" : "SpawnNext"));
            At(20 * w.prefabs.Count, () => Invoke(w, "_AllEnemyOutput"));
        });
        OnNew<EF_ExpToParentDeactivate>(e =>
        {
            Invoke(e.GetComponent<RF_Exp003AirS5B1>(), "ExplosionSE_Small");
            At(10, () => { if (e) e._childEraseOK = true; });
        });
        OnNew<Big000_BigCore>(b =>
        {
            At(90, () => Invoke(b.GetComponentInChildren<BigCore_Core>(), "_startVoice"));
            void Poll() => At(1, () => { if (!b) return; if (b.GetComponent<Animator>().GetBool("_destroy")) At(60, () => Invoke(b.GetComponent<EN_DestroyInactive>(), "_ObjectDestroy")); else Poll(); });
            Poll();
        });
    }
}
