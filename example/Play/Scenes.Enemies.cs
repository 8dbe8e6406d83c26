// Scene_TestRoom: the enemy waves, enemies, bullets and the boss, as the scene and its prefabs hold them.
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// <summary>Runs `act` once for each object of type T that comes alive (its animation events start with it).</summary>
    static void OnNew<T>(Object owner, Action<T> act) where T : Component
    {
        var seen = new HashSet<T>();
        Every(owner, () => { foreach (var c in Object.FindObjectsOfType<T>()) if (seen.Add(c)) act(c); });
    }

    static void BuildEnemies(Transform canvas)
    {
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

        var gen = Add<EN_Generator>("EN_Generator");
        gen.waves = new[] { Prefab(wave1), Prefab(wave2), Prefab(boss) };
        // A second emitter for the other kinds and the mid-bosses, starting once the score reaches 2000.
        var gen2 = Add<EN_Generator>("EN_Generator_Mid");
        gen2.waves = Kinds(exp, canvas);
        Set(gen2, "_startRank", 99); Set(gen2, "_startScore", 2000);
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
        OnNew<EnemyWave>(canvas, w =>
        {
            for (int i = 0; i < w.prefabs.Count; i++) At(20 * i, () => Invoke(w, w.name.StartsWith("Wave_Snake") ? "RandomSpawnNext" : "SpawnNext"));
            At(20 * w.prefabs.Count, () => Invoke(w, "_AllEnemyOutput"));
        });
        OnNew<EF_ExpToParentDeactivate>(canvas, e =>
        {
            Invoke(e.GetComponent<RF_Exp003AirS5B1>(), "ExplosionSE_Small");
            At(10, () => { if (e) e._childEraseOK = true; });
        });
        OnNew<Big000_BigCore>(canvas, b =>
        {
            At(90, () => Invoke(b.GetComponentInChildren<BigCore_Core>(), "_startVoice"));
            void Poll() => At(1, () => { if (!b) return; if (b.GetComponent<Animator>().GetBool("_destroy")) At(60, () => Invoke(b.GetComponent<EN_DestroyInactive>(), "_ObjectDestroy")); else Poll(); });
            Poll();
        });
        // The clips that move their object (their position curves), and the other kinds' poses in `show`.
        Every(canvas, () => { foreach (var a in Object.FindObjectsOfType<Animator>()) foreach (var c in curves) if (a.GetCurrentAnimatorStateInfo(0).IsName(c.Key)) a.transform.localPosition += c.Value * Time.deltaTime; });
        var shots = GameObject.Find("PlayerShotPool").GetComponent<ObjectPooledCtrl>();   // Instance is the last pool awake
        ShowLine(gen, () => $"player at {GameManager.instance._PlayerPosition}; shots in use {Active(shots)}/{shots.bulletCount}; kinds: " + string.Join(", ", Object.FindObjectsOfType<MonoBehaviour>().Where(m => posed.Contains(m.GetType())).Select(m =>
            $"{m.name} at ({m.transform.position.x:0.#}, {m.transform.position.y:0.#}) rot ({m.transform.eulerAngles.x:0} {m.transform.eulerAngles.y:0} {m.transform.eulerAngles.z:0}){(m.transform.lossyScale.x < 0 ? " flipped" : "")}{(m.GetComponent<SpriteRenderer>()?.sprite is Sprite sp ? " sprite " + sp.name : "")}")));
    }

    static readonly Type[] posed = { typeof(Zako001), typeof(BaculaMove), typeof(HomingMissile), typeof(SsGngSkelton), typeof(SsGngDelaira), typeof(EN_Mid0005KaoChange), typeof(Wave011), typeof(Spcl998_model) };
    /// <summary>Clips whose position curve moves their object: state name and local velocity.</summary>
    static readonly Dictionary<string, Vector3> curves = new Dictionary<string, Vector3> {
        ["Down"] = new Vector3(0, -4), ["DownL"] = new Vector3(3, -4), ["DownR"] = new Vector3(-3, -4), ["EN_Zako0021"] = new Vector3(5, -5),
        ["EN_Zako0021R"] = new Vector3(-5, -5), ["Scroll"] = new Vector3(0, -10), ["EN_Mid0001"] = new Vector3(0, -1), ["EN_Mid0005"] = new Vector3(0, -3) };
    static GameObject Move(GameObject g, params string[] states)
    {
        (g.GetComponent<Animator>() ?? g.AddComponent<Animator>()).runtimeAnimatorController =
            new RuntimeAnimatorController { animationClips = states.Select(s => new AnimationClip { name = s, length = 60 }).ToArray() };
        return g;
    }
    static GameObject Gun(GameObject g, GameObject bullet, bool aim = true)
    {
        var gun = g.AddComponent<EN_BulletMove001>();
        gun.prefabToSpawn = bullet; gun._bulletPosition = Make("BulletPosition", g.transform);
        gun._bulletPosition.AddComponent<Animator>(); gun.ignorePlayerCondition = aim;
        Set(gun, "_timeShoot", true);
        return g;
    }
    /// <summary>A parent that removes itself once its parts are gone (EN_DestroyInactive), holding an enemy part.</summary>
    static GameObject Holder(string name, GameObject part, params Type[] scripts)
    {
        var g = Make(name);
        part.transform.SetParent(g.transform, false);
        g.AddComponent<EN_DestroyInactive>();
        foreach (var t in scripts) g.AddComponent(t);
        return g;
    }

    /// <summary>The second emitter's waves: the mid-bosses, the other kinds with their bullets, and a map of spawners.</summary>
    static GameObject[] Kinds(GameObject exp, Transform canvas)
    {
        GameObject E(string name, int hp, params Type[] s) => Enemy(name, hp, exp, "AIREnemy", s);
        GameObject Bullet(string name, params Type[] s)
        {
            var b = E(name, 1, s);
            b.GetComponent<EnemyHP>()._noHitChara = true;
            b.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            return Prefab(b);
        }
        var kaki = Bullet("Kakinotane", typeof(ENBullet004_Kakinotane));
        kaki.GetComponent<ENBullet004_Kakinotane>()._defaultSpeed = 8;
        var straight = Bullet("NoRatateBullet", typeof(ENBullet000), typeof(ENBullet_NoRatate));
        var missile = Bullet("HomingMissile", typeof(HomingMissile));

        // One of each other kind, from alternating sides (-8, 8, -8, ...).
        var z0a = E("Zako000a", 2, typeof(Zako000a), typeof(Zako001));
        Set(z0a.GetComponent<Zako000a>(), "speed", 6f);
        var z1d = E("Zako001d", 2, typeof(Zako001d));
        z1d.AddComponent<Rigidbody2D>().gravityScale = 0;
        Set(z1d.GetComponent<Zako001d>(), "_speedX", 8f); Set(z1d.GetComponent<Zako001d>(), "threshold", 4f);
        z1d.GetComponent<Zako001d>().prefabToSpawn = kaki; z1d.GetComponent<Zako001d>().spawnLocation = z1d;
        var z1c = Move(E("Zako001c", 3, typeof(Zako001c), typeof(Zako001a), typeof(EN_MoveOnAnimation)), "DownL", "DownR");
        z1c.GetComponent<Zako001c>().prefabToSpawn = straight; z1c.GetComponent<Zako001c>().spawnLocation = z1c;
        z1c.GetComponent<EN_MoveOnAnimation>().animationName = "DownR";
        var oyaji = Gun(E("OyajiMan", 1), straight);
        var ez = Holder("EZ_Zako0005", oyaji, typeof(EZ_Zako0005));
        Set(ez.GetComponent<EZ_Zako0005>(), "_oyajimanChanger", oyaji);
        Set(ez.GetComponent<EZ_Zako0005>(), "_oyajimanDestroySporn", Prefab(Make("OyajiManDestroy")));
        var model = Make("Spcl998_model");
        model.AddComponent<SpriteRenderer>(); model.AddComponent<Animator>(); model.AddComponent<Rigidbody2D>(); model.AddComponent<Spcl998_model>();
        var spcl = Holder("Spcl998", E("Spcl998Body", 1), typeof(Spcl998));
        Set(spcl.GetComponent<Spcl998>(), "modelObject", Prefab(model));
        var z21 = Move(E("EN_Zako0021", 2, typeof(EN_Zako0021)), "EN_Zako0021", "EN_Zako0021R");
        var z06 = Move(E("EN_Zako0006", 2, typeof(EN_Zako0006)), "Down");
        Set(z06.GetComponent<EN_Zako0006>(), "_notAction", true);
        var skel = Move(E("SsGngSkelton", 8, typeof(SsGngSkelton)), "DownR");
        Fill(skel.GetComponent<SsGngSkelton>(), 4);
        var dela = E("SsGngDelaira", 16, typeof(SsGngDelaira));
        Fill(dela.GetComponent<SsGngDelaira>(), 6);
        var delaira = Move(Holder("Delaira", dela), "DownL");
        delaira.AddComponent<SpriteRenderer>();
        var bacula = Move(E("Bacula", 1, typeof(BaculaMove)), "DownR");
        bacula.tag = "InfObject"; bacula.GetComponent<EnemyHP>()._infTarget = true;
        var mix = Add<EnemyWave>("Wave_Mix");
        mix.gameObject.AddComponent<Animator>();
        mix.spawnPoint = new Vector2(8, 14);
        Set(mix, "_ChangeOutput", true);
        mix.prefabs = new[] { z0a, z1d, z1c, ez, spcl, z21, z06, skel, delaira, bacula }.Select(Prefab).ToList();

        // A map scrolling down with spawners that wake in view (mirrored when the ship is left).
        var z3 = E("EN_Zako0003", 2, typeof(EN_Zako0003));
        Set(z3.GetComponent<EN_Zako0003>(), "targetY", 0f);
        var ppa = Move(E("PlayerPositionEnemyAnim", 2, typeof(PlayerPositionEnemyAnim)), "DownL", "DownR");
        ppa.GetComponent<PlayerPositionEnemyAnim>().animationName = "DownR";
        var map = Move(Make("Wave011"), "Scroll");
        map.AddComponent<Wave011>(); map.AddComponent<DeactivateOutOfRange>(); map.AddComponent<EN_DestroyInactive>();
        var kinds = new[] { Prefab(z3), Prefab(ppa), z3 };
        for (int i = 0; i < 3; i++)
        {
            var sp = Add<EnemySpawner>("EnemySpawner" + i, map.transform);
            sp.transform.localPosition = new Vector3(6 - i * 4, 16 + i * 10, 0);
            sp.enemyPrefab = kinds[i];
        }

        // EN_Mid0001 firing homing missiles; shot down, it opens its two wings and closes its hatch.
        var mid = Make("Wave_Mid0001");
        mid.AddComponent<EN_DestroyInactive>();
        var m1 = Move(Gun(E("EN_Mid0001", 6, typeof(EN_Mid0001)), missile, false), "EN_Mid0001");
        m1.transform.SetParent(mid.transform, false);
        m1.transform.localPosition = new Vector3(0, 12, 0);
        var mc = m1.GetComponent<EN_Mid0001>();
        mc.inactiveGameObject0 = Make("Hatch", m1.transform);
        mc.inactiveGameObject0.AddComponent<SpriteRenderer>();
        for (int i = 0; i < 2; i++)
        {
            var w = Move(E("EN_Mid0001_Wing", 2, typeof(EN_Mid0001_Wing)), i == 0 ? "DownR" : "DownL");
            w.transform.SetParent(mid.transform, false);
            w.transform.localPosition = new Vector3(4 - 8 * i, 10, 0);
            w.SetActive(false);
            if (i == 0) mc.targetGameObject = w; else mc.targetGameObject1 = w;
        }

        // First wave: EN_Mid0005Surazal, four parts (two faces) entering from above and combining; it locks the
        // emitter till it is beaten or gone.
        var sur = Move(Make("EN_Mid0005Surazal"), "EN_Mid0005");
        var parts = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            parts[i] = E("Surazal" + i, 4, i < 2 ? new[] { typeof(EN_Mid0005KaoChange) } : new Type[0]);
            parts[i].transform.SetParent(sur.transform, false);
            parts[i].transform.localPosition = new Vector3(new[] { 0, 0, -3, 3 }[i], new[] { 20, 22, 21, 21 }[i], 0);
            parts[i].GetComponent<EnemyHP>()._formation = true;
            parts[i].GetComponent<EnemyHP>()._ActionRange = false;
            if (i < 2) Fill(parts[i].GetComponent<EN_Mid0005KaoChange>(), 2);
        }
        Gun(parts[1], straight);
        Set(sur.AddComponent<EN_Mid0005Surazal>(), "enemyObjectsWithHP", parts);

        // Animation events: the oyaji-man's fall clip ends by hiding it; Surazal's entry combines its parts.
        OnNew<EZ_Zako0005>(canvas, e => At(240, () => Invoke(e.GetComponent<EN_DestroyInactive>(), "_ObjetctInactive")));
        OnNew<EN_Mid0005Surazal>(canvas, s => { At(30, () => Invoke(s, "SetHPForFirstTwoEnemies")); At(90, () => Invoke(s, "_GattaiSE")); });
        return new[] { Prefab(sur), Prefab(mix.gameObject), Prefab(map), Prefab(mid) };
    }
}
