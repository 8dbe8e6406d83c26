// Scene_TestRoom: the enemy waves, enemies, bullets and the boss, as the scene and its prefabs hold them.
using UnityEngine;

public static partial class Host
{
    static void BuildEnemies(Transform canvas)
    {
    }
}
