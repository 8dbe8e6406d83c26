// Scene_TestRoom: scene controls, debug displays, camera and the moving backgrounds and map.
using UnityEngine;

public static partial class Host
{
    static void BuildStage(Transform canvas)
    {
        Fill(Add<SceaneController>("SceaneController"));
    }
}
