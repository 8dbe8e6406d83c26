// Scene_TestRoom: the gameplay music, as the scene and its prefabs hold it.
using UnityEngine;

public static partial class Host
{
    static void BuildMusic(Transform canvas)
    {
        Fill(Add<MusicBox>("MusicBox"));
    }
}
