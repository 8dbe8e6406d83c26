// The scene builders: each creates by code what the scene file would hold. Serialized fields
// that stand for art, sound or plain scene objects get blank placeholders named after the field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using KanKikuchi.AudioManager;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Object = UnityEngine.Object;

public static partial class Host
{
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }
    static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

    /// <summary>A blank stand-in for an asset or scene object of the given type, named after its field.</summary>
    static bool Placeable(Type t) => t == typeof(GameObject) || t == typeof(AudioClip) || IsAsset(t)
        || typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly;
    static bool IsAsset(Type t) => t == typeof(Sprite) || t == typeof(Material) || t == typeof(AnimationClip);
    static object Placeholder(Type t, string name, Transform parent)
    {
        if (!Placeable(t)) return null;
        name = name.TrimStart('_');
        if (t == typeof(GameObject)) return Make(name, parent);
        if (t == typeof(AudioClip)) return AudioClip.Create(name, 44100, 1, 44100, false);
        if (IsAsset(t)) { var o = (Object)Activator.CreateInstance(t); o.name = name; return o; }
        return Make(name, parent).AddComponent(t == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : t == typeof(Collider2D) ? typeof(CircleCollider2D) : t);
    }
    /// <summary>Fills each empty serialized field of the script with placeholders (lists with `count` entries).</summary>
    static T Fill<T>(T mb, int count = 3) where T : Component
    {
        for (var t = mb.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                var v = f.GetValue(mb);
                var ft = f.FieldType;
                if (v == null || (v is Object uo && !uo))
                {
                    if (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = null;
                    else { f.SetValue(mb, Placeholder(ft, f.Name, mb.transform)); continue; }
                }
                var et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (et == null || (v is ICollection c && c.Count > 0) || !Placeable(et)) continue;
                var items = Enumerable.Range(0, count).Select(i => Placeholder(et, f.Name + i, mb.transform)).ToArray();
                if (ft.IsArray) { var a = Array.CreateInstance(et, count); for (int i = 0; i < count; i++) a.SetValue(items[i], i); f.SetValue(mb, a); }
                else { var l = (IList)Activator.CreateInstance(ft); foreach (var i in items) l.Add(i); f.SetValue(mb, l); }
            }
        return mb;
    }
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    static void Managers()
    {
        if (GameManager.instance == null) Add<GameManager>("GameManager");
        var mm = Add<MusicManager>("MusicManager");
        Fill(mm, 25);
        MusicBoxOn(mm.gameObject);
        // The second GameManager on reload destroys itself in its Awake, as the scene would let it.
        if (GameManager.instance != null) Add<GameManager>("GameManager");
    }

    static void PlayerInputOn(GameObject g) => g.AddComponent<PlayerInput>().actions = Actions;

    static void BuildTitle()
    {
        Managers();
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>();
        var canvas = Make("Canvas").transform;
        var title = Add<TitleManager>("TitleManager");
        PlayerInputOn(title.gameObject);
        var push = Add<TextMeshProUGUI>("PushStartTX", canvas); push.text = "PUSH START BUTTON";
        Set(title, "_pushStartTX", push.gameObject);
        title._gameQuitObject = BuildQuitScreen(canvas);
        Fill(title, 2);
        title._bgmNumber = 4; title._plModelNumber = 1;
        title.gameObject.AddComponent<KonamiCommandChecker>();
        Fill(Add<TitleMenu_MusicSelect>("MusicSelect", canvas));
        Fill(Add<TextMeshProUGUI>("Title_InfoR", canvas).gameObject.AddComponent<Title_InfoR>());
        Fill(Add<TextMeshProUGUI>("CharacterModel", canvas).gameObject.AddComponent<CharacterModel>());
        Fill(Add<ScreenController>("ScreenController"));
        // Texts typed letter by letter with a sound per letter, and the rotating tips.
        foreach (var (name, text) in new[] { ("TypeWriterText", "CARNIVAL MODE"), ("TypeWriter2Text", "TEST ROOM") })
        {
            var t = Add<TextMeshProUGUI>(name, canvas);
            t.text = text;
            var se = t.gameObject.AddComponent<AudioSource>();
            se.clip = AudioClip.Create("typeSE", 2205, 1, 44100, false); se.playOnAwake = false;
            Set(name == "TypeWriterText" ? t.gameObject.AddComponent<TypeWriter>() : (Component)t.gameObject.AddComponent<TypeWriter2>(), "text", t);
        }
        Add<TextChanger>("TextChanger", canvas).textMeshPro = Add<TextMeshProUGUI>("TipsText", canvas);
    }

    static void BuildTestRoom()
    {
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>();
        var canvas = Make("Canvas").transform;
        PlayerInputOn(Make("PlayerInput"));
        BuildShip(canvas);
        BuildShield(canvas);
        BuildEnemies(canvas);
        BuildItems(canvas);
        BuildStage(canvas);
        BuildMusic(canvas);
        var board = Fill(Add<Animator>("GameStartBoard", canvas).gameObject.AddComponent<GameStartBoard>());
        // The board's animation ends: its event calls this as the clip would.
        At(60, () => Invoke(board, "_StartRoutine"));
    }

    static void Invoke(Component c, string method)
    {
        if (c) Invoke(c, c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), null);
    }
    /// <summary>Calls a script's method for the engine: a script that throws is logged and the frame goes on, as the engine does.</summary>
    static void Invoke(object target, MethodInfo m, object[] args)
    {
        try { m?.Invoke(target, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }
    /// <summary>Runs `a` each frame while `owner`, an object of the scene, is alive.</summary>
    static void Every(Object owner, Action a) => At(1, () => { if (!owner) return; a(); Every(owner, a); });
    static readonly List<(int frame, Action act)> timeline = new List<(int, Action)>();
    static bool timelineHooked;
    /// <summary>Runs an animation event or button call `frames` frames from now.</summary>
    static void At(int frames, Action act)
    {
        if (!timelineHooked) { timelineHooked = true; Engine.frameEnd += () => { foreach (var e in timeline.Where(e => e.frame <= Time.frameCount).ToList()) { timeline.Remove(e); e.act(); } }; }
        timeline.Add((Time.frameCount + frames, act));
    }
}
