// Scene_TestRoom: items, score and multiplier HUD, timer and result boards.
using UnityEngine;

public static partial class Host
{
    static RuntimeAnimatorController Clips(params (string name, float length)[] clips) => new RuntimeAnimatorController
        { animationClips = System.Array.ConvertAll(clips, c => new AnimationClip { name = c.name, length = c.length }) };
    static T Off<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }
    static bool itemEventsHooked;

    static void BuildItems(Transform canvas)
    {
        Random.InitState(1); // repeatable runs
        GameObject.Find("Player").tag = "Player"; // the ship carries the Player tag that pickups test
        Fill(Add<ScoreDisplay>("Score", canvas));
        var mult = Add<Animator>("ScoreMultipler", canvas).gameObject.AddComponent<UI_ScoreMultipler>();
        Set(mult, "_scoreThresholds", new[] { 100, 300, 600 });
        Set(Fill(Add<UI_CarnivalScoreInfo>("CarnivalScoreInfo", canvas)), "scoreThresholds", new[] { new ScoreThreshold { threshold = 1000000, image = new Sprite { name = "Carnival1M" } } });
        Add<DisplayValue>("DisplayValue");
        Add<TMPro.TextMeshProUGUI>("GetMoreText", canvas).gameObject.AddComponent<TextRankErase>()._eraseRank = 3;
        var cutin = Add<UI_Cutin>("UI_Cutin", canvas);
        var cut = Add<Animator>("Cutin0", cutin.transform); cut.runtimeAnimatorController = Clips(("Cutin", 2f));
        Set(cutin, "_cutIn", new[] { cut.gameObject });

        // The bonus banner; its clip's last frame calls _OffBonusTexts.
        var bonus = Add<Animator>("BonusText", canvas);
        bonus.runtimeAnimatorController = Clips(("BonusText", 2f));
        var bt = Fill(bonus.gameObject.AddComponent<BonusText>());
        bonus.clipEnded += (a, s) => Invoke(bt, "_OffBonusTexts");

        // Completion board, shown by the time-up panel; its clip calls _ResultMusic after 3 s.
        var board = Off(Add<GameCompletBoard>("GameCompletBoard", canvas));
        Fill(board);
        // Time-up panel, shown by the timer; at its clip's end the events call _Finish, then _Destruction.
        var panel = Off(Add<Animator>("TimeUpResult", canvas));
        panel.runtimeAnimatorController = Clips(("TimeUpResult", 4f));
        var tur = panel.gameObject.AddComponent<TimeUpResult>();
        tur._missionComplet = board.gameObject;
        Fill(tur);
        panel.clipEnded += (a, s) => { Invoke(tur, "_Finish"); Invoke(tur, "_Destruction"); At(180, () => Invoke(board, "_ResultMusic")); };
        var timer = Add<Timer_CountDown>("Timer", canvas);
        timer._countDownGame = false; // the run is timed upward toward the total time
        Set(timer, "resaltObject", panel.gameObject);
        Fill(timer);

        // Pickups on the field: a soda bar sinking onto the ship's column, and two treasures.
        var soda = Make("SodaBar");
        soda.transform.position = new Vector3(0, 14, 0);
        soda.AddComponent<SpriteRenderer>(); soda.AddComponent<CircleCollider2D>().isTrigger = true;
        soda.AddComponent<SodaBar>().speed = -4f;
        Treasure(-11, 8); Treasure(-16, 0);
    }

    static void Treasure(float x, float y)
    {
        var treasure = Make("ITEM_Treasure");
        treasure.transform.position = new Vector3(x, y, 0);
        treasure.AddComponent<SpriteRenderer>(); treasure.AddComponent<CircleCollider2D>().isTrigger = true;
        treasure.AddComponent<Rigidbody2D>();
        treasure.AddComponent<Animator>().runtimeAnimatorController = Clips(("ITEM_Get", 0.5f));
        var it = Fill(treasure.AddComponent<ITEM_Treasure>());
        // Its marker sits at the top edge under the treasure while the treasure is above the screen.
        var koko = Make("ItemKoko", treasure.transform); koko.AddComponent<SpriteRenderer>();
        var k = koko.AddComponent<ItemKoko>(); Set(k, "fixedY", 13f); Set(k, "_targetY", 14f); Set(k, "targetObject", treasure.transform);
        it._myScore = new[] { 1000, 2000, 4000, 8000, 16000, 32000, 64000, 100000 }; it._bonusName = "TREASURE";
        // The _Get clip's last frame calls addScore, then DeleteExplosion.
        if (!itemEventsHooked)
        {
            itemEventsHooked = true;
            Engine.frameEnd += () =>
            {
                foreach (var t in Object.FindObjectsOfType<ITEM_Treasure>())
                {
                    var a = t.GetComponent<Animator>();
                    if (a.GetBool("_Get") && a.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) { Invoke(t, "addScore"); Invoke(t, "DeleteExplosion"); }
                }
            };
        }
    }
}
