// Scene_TestRoom: the ship, its shots, options and shield, as the scene and its prefabs hold them.
using UnityEngine;

public static partial class Host
{
    static void BuildShip(Transform canvas)
    {
        var shot = Make("PlayerShot", null, "PL_Weapons");
        shot.SetActive(false);
        shot.AddComponent<CircleCollider2D>().isTrigger = true;
        Fill(shot.AddComponent<PlayerMainShot>());
        var pool = Add<ObjectPooledCtrl>("PlayerShotPool");
        pool.PooledObject = shot; pool.bulletCount = 20;

        var player = Make("Player");
        player.AddComponent<CircleCollider2D>().isTrigger = true;
        player.AddComponent<Animator>();
        var pc = player.AddComponent<PlayerController>();
        Set(pc, "_baseSpeed", 8);
        Set(pc, "_objectPoolCtrl", pool);
        Fill(pc);
        // The ship's start animation ends: its events call these as the clip would.
        At(60, () => { Invoke(pc, "_StartAnimationSE"); Invoke(pc, "_StartAnimationFinish"); });
    }
}
