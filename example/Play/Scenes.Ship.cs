// Scene_TestRoom: the ship, its shots, options and shield, as the scene and its prefabs hold them.
using System.Linq;
using UnityEngine;

public static partial class Host
{
    /// <summary>A pooled player bullet: trigger collider, the PL_Weapons tag and its hit handler.</summary>
    static GameObject PlayerBullet(string name, Transform parent, int hitColor)
    {
        // Every player bullet carries the PL_Weapons tag and a trigger collider, and
        // _spawnPosition is its own transform. hitColor goes into the private _hitEffrctColor: the
        // main shots pass 0 and the option shot passes 1.
        var b = Make(name, parent, "PL_Weapons");
        b.AddComponent<CircleCollider2D>().isTrigger = true;
        var d = b.AddComponent<PLBulletDamage>();
        d._spawnPosition = b.transform;
        Set(d, "_hitEffrctColor", hitColor);
        return b;
    }
    static ObjectPooledCtrl Pool(string name, GameObject prefab, int count)
    {
        var pool = Add<ObjectPooledCtrl>(name);
        // The pool is given Prefab(prefab) rather than the scene object, and bulletCount sets how
        // many objects it holds.
        pool.PooledObject = Prefab(prefab); pool.bulletCount = count;
        return pool;
    }
    /// <summary>
    /// State checks the listed names in order against layer 0's current state and returns the first
    /// match, or "-" when none matches.
    /// </summary>
    static string State(Animator a, params string[] states) => states.FirstOrDefault(s => a.GetCurrentAnimatorStateInfo(0).IsName(s)) ?? "-";
    /// <summary>
    /// Active counts the pooled objects that are active right now, which the status lines print as
    /// shots in flight.
    /// </summary>
    static int Active(ObjectPooledCtrl p) => p.listOfPooledObjects.Count(b => b.activeSelf);

    static void BuildShip(Transform canvas)
    {
        // The main shot: a carrier moving up with a bullet and the extra shot as children.
        var shot = Make("PlayerShot");
        Set(shot.AddComponent<PlayerMainShot>(), "_speed", 40f);
        // The bullet and the extra shot are both children of the carrier, so they are pooled and
        // moved as one object. Only the extra shot is assigned to _extraShot1.
        PlayerBullet("Bullet", shot.transform, 0).AddComponent<Bullet00>();
        var extra = PlayerBullet("ExtraShot", shot.transform, 0);
        extra.AddComponent<Bullet00>(); extra.AddComponent<ExtraShot>();
        Set(shot.GetComponent<PlayerMainShot>(), "_extraShot1", extra);
        // The count of 20 matches the "/20" printed in the ship's status line.
        var pool = Pool("PlayerShotPool", shot, 20);
        // The option's shot: its clips pick the look, it flies along its own up.
        var opShot = PlayerBullet("OptionShot", null, 1);
        // The option shot gets three clips of 0.2 seconds each to pick its look from.
        opShot.AddComponent<Animator>().runtimeAnimatorController = Clips(("Bullet01", 0.2f), ("Bullet01a", 0.2f), ("Bullet01b", 0.2f));
        opShot.AddComponent<Bullet01>();
        // Both option pools are built from the same shot prefab, 10 objects each. They become
        // objectPoolCtrl and objectPoolCtrlB below.
        var opPool = Pool("OptionShotPool", opShot, 10);
        var opPoolB = Pool("OptionShotPoolB", opShot, 10);

        // The ship models that PlayerCharacter picks from by GameManager's index.
        GameObject Model(string name, System.Type move)
        {
            var m = Make(name);
            m.AddComponent<Animator>();
            m.AddComponent(move);
            Set(Add<WingRotation>("Wing", m.transform), "_rotationSpeed", 180f);
            Add<RollingX>("Body", m.transform);
            // Only the VicViper model gets a BackFire child, written into its _backFireObject.
            if (move == typeof(VicViper_Move)) Set(m.GetComponent(move), "_backFireObject", Add<Animator>("BackFire", m.transform).gameObject);
            return Prefab(m);
        }
        var vic = Model("VicViper", typeof(VicViper_Move));
        var tidus = Model("Tidus", typeof(TidusMove));

        var player = Make("Player", null, "Player");
        player.AddComponent<CircleCollider2D>().isTrigger = true;
        player.AddComponent<Animator>();
        // In the model array, index 0 is Tidus and index 1 is VicViper.
        Set(Add<PlayerCharacter>("PlayerCharacter", player.transform), "_playerCharacter", new[] { tidus, vic });
        var fire = Make("firePosition", player.transform);
        // Shots leave from one unit above the ship's centre.
        fire.transform.localPosition = new Vector3(0, 1, 0);
        var flash = Add<Animator>("MazzleFlash", player.transform);
        flash.runtimeAnimatorController = Clips(("PL_MazzleFlash", 0.1f));
        var mf = flash.gameObject.AddComponent<PL_MazzleFlash>();
        flash.gameObject.SetActive(false);
        // This goes through Invoke, so _MazzleOff is skipped when the flash script is gone, and an
        // exception from it is logged instead of stopping the frame.
        flash.clipEnded += (a, s) => Invoke(mf, "_MazzleOff"); // the flash clip's last frame
        var wing = Add<Animator>("SpeedWing", player.transform);
        var sw = wing.gameObject.AddComponent<SpeedChange_wing>();
        wing.gameObject.SetActive(false);
        var pc = player.AddComponent<PlayerController>();
        Set(pc, "_baseSpeed", 8);
        Set(pc, "_objectPoolCtrl", pool);
        Set(pc, "_mazzleFlash", flash.gameObject);
        pc._speedWing = wing.gameObject; pc.firePosition = fire;
        // Fill runs after the explicit assignments, so it only gives placeholders to fields that
        // are still null.
        Fill(pc);

        // The option: parked beside the ship; its shot spins and fires from two pools.
        var op = Add<Animator>("OptionA", player.transform);
        // The option sits two units left of the ship.
        op.transform.localPosition = new Vector3(-2, 0, 0);
        var oa = op.gameObject.AddComponent<OptionA>();
        Set(oa, "_opERecovery", 0.1f); Set(oa, "_opEConsumption", 0.2f);
        var oas = Add<OptionAShot>("OptionAShot", op.transform);
        oas.firePosition = Make("firePosition", oas.transform);
        oas.firePositionB = Make("firePositionB", oas.transform);
        // The second fire point is half a unit to the right of the first.
        oas.firePositionB.transform.localPosition = new Vector3(0.5f, 0, 0);
        Set(oas, "objectPoolCtrl", opPool); Set(oas, "objectPoolCtrlB", opPoolB);

        var speed = Add<Animator>("UI_NowSpeed", canvas);
        // The four 1-second clips are the states that State looks for in the ship's status line.
        speed.runtimeAnimatorController = Clips(("Speed0", 1f), ("Speed1", 1f), ("Speed2", 1f), ("Speed3", 1f));
        speed.gameObject.AddComponent<UI_NowSpeed>();

        // A homing missile that turns its body toward the ship.
        var missile = Add<HomingMissile>("HomingMissile");
        missile.transform.position = new Vector3(14, 12, 0);
        missile.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

        // The ship's start animation ends: its events (and the model's) call these as the clips would.
        At(60, () =>
        {
            Invoke(pc, "_StartAnimationSE");
            var model = player.GetComponentInChildren<VicViper_Move>() ?? (Component)player.GetComponentInChildren<TidusMove>();
            // If the VicViper model is missing, the TidusMove model is used instead. If neither
            // exists, Invoke does nothing because the component is null.
            Invoke(model, "_StartAnimationSE2");
            Invoke(model, "_StartAnimationFinish");
            Invoke(pc, "_StartAnimationFinish");
        });
        // The speed wing's clip plays from its start each time OnSpeed shows it; its last frame calls Finish.
        bool wingOn = false;
        // wingOn holds last frame's state, so Finish is scheduled once, about 30 frames after each
        // change from hidden to shown. For example, a wing shown at frame 100 finishes near frame
        // 130.
        Every(sw, () => { if (sw.gameObject.activeSelf && !wingOn) At(30, () => Invoke(sw, "Finish")); wingOn = sw.gameObject.activeSelf; });

        var gm = GameManager.instance;
        // Hit effects are counted as active objects named HitEffect(Clone) anywhere in the scene.
        ShowLine(pc, () => $"ship ({F2(player.transform.position.x)}, {F2(player.transform.position.y)}), move lock {gm._playerMoveLock}, speed x{pc._speedMultiplier} level {gm._playerSpeed}, UI_NowSpeed {State(speed, "Speed0", "Speed1", "Speed2", "Speed3")}, wing {(wing.gameObject.activeSelf ? "on" : "off")}, flash {(flash.gameObject.activeSelf ? "on" : "off")}, shots active {Active(pool)}/20, hit effects {Engine.AllObjects.Count(g => g.activeInHierarchy && g.name == "HitEffect(Clone)")}");
        ShowLine(pc, () =>
        {
            // The player's first child is PlayerCharacter, so m is the model it placed under
            // itself. The line reads "none" until a model is there.
            var m = player.transform.GetChild(0).childCount > 0 ? player.transform.GetChild(0).GetChild(0) : null;
            if (m == null) return "model: none";
            var a = m.GetComponent<Animator>();
            // Wing and Body are the children that Model gives each ship.
            return $"model {m.name}: tilt {(a.GetBool("isMovingRight") ? "right" : a.GetBool("isMovingLeft") ? "left" : "none")}, wing z {m.Find("Wing").eulerAngles.z:0}, body x {m.Find("Body").eulerAngles.x:0}";
        });
        // While the option is deployed, the line lists the option animator's parameters whose
        // value is true.
        ShowLine(oa, () => $"option {(gm._optionMoveLock ? "parked" : "deployed " + string.Join(",", op.Parameters.Where(p => p.Value is true).Select(p => p.Key)))}, energy {F2(gm._energyGauge)}, option shots active {Active(opPool)}+{Active(opPoolB)}");
        ShowLine(missile, () => $"missile ({F2(missile.transform.position.x)}, {F2(missile.transform.position.y)}) heading {missile.transform.eulerAngles.z:0}");
    }
}
