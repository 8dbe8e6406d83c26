// Scene_TestRoom: items, score and multiplier HUD, timer and result boards.
using System.Linq;
using UnityEngine;

public static partial class Host
{
    static RuntimeAnimatorController Clips(params (string name, float length)[] clips) => new RuntimeAnimatorController
        { animationClips = System.Array.ConvertAll(clips, c => new AnimationClip { name = c.name, length = c.length }) };
    static T Off<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }
    /// <summary>An inactive template that stands for a prefab; Engine.Prefab makes it one once built.</summary>
    static GameObject Template(string name, Transform parent = null) { var g = Make(name, parent); g.SetActive(false); return g; }
    static bool itemEventsHooked;

    static void BuildItems(Transform canvas)
    {
        Random.InitState(1); // repeatable runs
        Fill(Add<ScoreDisplay>("Score", canvas));
        var mult = Add<Animator>("ScoreMultipler", canvas);
        Set(mult.gameObject.AddComponent<UI_ScoreMultipler>(), "_scoreThresholds", new[] { 100, 300, 600 });
        var gm = GameManager.instance;
        ShowLine(mult, () => "multiplier x" + gm._scoreMultipler + " (" + (mult.GetCurrentAnimatorStateInfo(0).IsName("UI_ScoreMultipler-" + gm._scoreMultipler) ? "UI_ScoreMultipler-" + gm._scoreMultipler : "no animation")
            + "), experience " + gm._experiencePoints + ", shot down " + gm._airShootDown + ", rank " + gm._gameRank + ", bonus table " + gm._bonusTablePoints);
        // Milestone cut-ins by score: text with its clip, and the image.
        var info = Add<UI_CarnivalScoreInfo>("CarnivalScoreInfo", canvas);
        var infoText = Add<Animator>("CarnivalText", info.transform); infoText.runtimeAnimatorController = Clips(("CarnivalText", 2f));
        var infoImage = Add<UnityEngine.UI.Image>("CarnivalImage", info.transform);
        Set(info, "_uiText", infoText.gameObject); Set(info, "_uiImage", infoImage);
        Set(info, "scoreThresholds", new[] { 10000, 100000, 1000000 }.Select(s => new ScoreThreshold { threshold = s, image = new Sprite { name = "Carnival" + s } }).ToArray());
        ShowLine(infoImage, () => "milestone image " + infoImage.sprite.name + (infoText.gameObject.activeSelf ? " with its text" : ""));
        // Debug labels, drawn when the GUI draws (at `show`).
        var dv = Add<DisplayValue>("DisplayValue");
        ShowLine(dv, () => { GUI.labels.Clear(); Invoke(dv, "OnGUI"); return "GUI: " + string.Join(" | ", GUI.labels); });
        // Two cut-ins shown in turn; the mid-boss Surazal and the boss's bar raise _uICutin.
        var cutin = Add<UI_Cutin>("UI_Cutin", canvas);
        Set(cutin, "_cutIn", Enumerable.Range(0, 2).Select(i => { var a = Add<Animator>("Cutin" + i, cutin.transform); a.runtimeAnimatorController = Clips(("Cutin" + i, 2f)); return a.gameObject; }).ToArray());
        ShowLine(cutin, () => "cut-ins shown: " + string.Join(", ", cutin.GetComponentsInChildren<Animator>().Select(a => a.name)));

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
        timer._countDownGame = false; // the race clock counts up toward the total time
        Set(timer, "resaltObject", panel.gameObject);
        Fill(timer);

        // A soda bar sinking onto the ship's column.
        var soda = Make("SodaBar");
        soda.transform.position = new Vector3(0, 14, 0);
        soda.AddComponent<SpriteRenderer>(); soda.AddComponent<CircleCollider2D>().isTrigger = true;
        soda.AddComponent<SodaBar>().speed = -2f;

        // Treasure boxes, spawned by spawners as they come into view: a box shot down bursts (its
        // explosion launches a treasure) and pays experience; one left alone times out.
        var treasure = Treasure();
        var exp = Template("TreasurBoxExplosion");
        exp.AddComponent<Animator>().runtimeAnimatorController = Clips(("EF_TreasurBox", 0.5f));
        var ef = exp.AddComponent<EF_ExpToParentDeactivate>(); Set(ef, "_spownObjectsBool", true); ef._spownObjects = treasure;
        Engine.Prefab(exp);
        Box(exp, new Vector2(-8, -8), new Vector2(4, 4), 12);
        Box(exp, new Vector2(8, 8), new Vector2(6, 6), 20);
        Box(exp, new Vector2(14, 14), new Vector2(12, 12), 8);
        ShowLine(timer, () => "boxes: " + string.Join(", ", Object.FindObjectsOfType<TreasurBox>().Select(b => $"({b.transform.position.x:0.#}, {b.transform.position.y:0.#}) HP{b.GetComponent<EnemyHP>()._enemyHP}"))
            + "; treasures: " + string.Join(", ", Object.FindObjectsOfType<ITEM_Treasure>().Select(t => $"({t.transform.position.x:0.#}, {t.transform.position.y:0.#})"))
            + "; markers shown: " + Object.FindObjectsOfType<ItemKoko>().Count(k => k.GetComponent<SpriteRenderer>().enabled));
    }

    static void Box(GameObject explosion, Vector2 xRange, Vector2 yRange, float timer)
    {
        var box = Template("TreasurBox");
        box.AddComponent<SpriteRenderer>(); box.AddComponent<BoxCollider2D>().isTrigger = true;
        var hp = box.AddComponent<EnemyHP>();
        hp._enemyHP = 5; hp.explosionPrefab = explosion; Set(hp, "_experience", 150);
        var tb = box.AddComponent<TreasurBox>();
        Set(tb, "randomXRange", xRange); Set(tb, "randomYRange", yRange); Set(tb, "_boxTimer", timer);
        Engine.Prefab(box);
        Add<EnemySpawner>("EnemySpawner").enemyPrefab = box;
    }

    static GameObject Treasure()
    {
        var treasure = Template("ITEM_Treasure");
        treasure.AddComponent<SpriteRenderer>(); treasure.AddComponent<CircleCollider2D>().isTrigger = true;
        treasure.AddComponent<Rigidbody2D>();
        treasure.AddComponent<Animator>().runtimeAnimatorController = Clips(("ITEM_Treasure", 1f), ("ITEM_Get", 0.5f));
        var it = treasure.AddComponent<ITEM_Treasure>();
        it._myScore = new[] { 1000, 2000, 4000, 8000, 16000, 32000, 64000, 100000 }; it._bonusName = "TREASURE";
        // "GET MORE!" rides on the treasure unless the rank has reached 3.
        var more = Add<TMPro.TextMeshPro>("getMore", treasure.transform); more.text = "GET MORE!";
        more.gameObject.AddComponent<TextRankErase>()._eraseRank = 3;
        it._getMore = more.gameObject;
        // Its marker sits at the top edge under the treasure while the treasure is above the screen.
        var koko = Make("ItemKoko", treasure.transform); koko.AddComponent<SpriteRenderer>();
        var k = koko.AddComponent<ItemKoko>(); Set(k, "fixedY", 13f); Set(k, "_targetY", 14f); Set(k, "targetObject", treasure.transform);
        Engine.Prefab(treasure);
        // _Get moves the animator to ITEM_Get; that clip's last frame calls addScore, then DeleteExplosion.
        if (!itemEventsHooked)
        {
            itemEventsHooked = true;
            Engine.frameEnd += () =>
            {
                foreach (var t in Object.FindObjectsOfType<ITEM_Treasure>())
                {
                    var a = t.GetComponent<Animator>();
                    if (!a.GetBool("_Get")) continue;
                    if (!a.GetCurrentAnimatorStateInfo(0).IsName("ITEM_Get")) a.Play("ITEM_Get");
                    else if (a.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) { Invoke(t, "addScore"); Invoke(t, "DeleteExplosion"); }
                }
            };
        }
        return treasure;
    }
}
