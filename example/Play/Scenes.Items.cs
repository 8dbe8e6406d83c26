// Scene_TestRoom: items, score and multiplier HUD, timer and result boards.
using UnityEngine;

public static partial class Host
{
    static void BuildItems(Transform canvas)
    {
        Fill(Add<ScoreDisplay>("Score", canvas));
        Fill(Add<Timer_CountDown>("Timer", canvas));
    }
}
