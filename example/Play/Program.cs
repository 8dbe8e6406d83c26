// The start: does the host's part of the engine. It builds the scenes by code, feeds the input
// read from stdin to the action maps, ticks frames and prints what the scripts do.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        // Routes a script's quit request to Environment.Exit, so quitting ends the process and the
        // remaining stdin lines are never read.
        Application.exit = Environment.Exit;
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Echoes each command with "> " so the printed output stays paired with the input line
            // that caused it.
            Console.WriteLine("> " + line);
            var error = Host.Command(line);
            if (error != null) Console.WriteLine("error: " + error);
        }
        return 0;
    }
}

/// <summary>The host: scenes, input and frames, shared by the start and the tests.</summary>
public static partial class Host
{
    /// <summary>
    /// The asset is static and outlives Start, which is why Start checks for an existing Command
    /// map before binding.
    /// </summary>
    public static readonly InputActionAsset Actions = new InputActionAsset();
    // Each map with its actions, and the script method that the scene's PlayerInput events call.
    static readonly (string map, string action, string method)[] Bindings =
    {
        ("Command", "ButtonSubmit", "OnButtonSubmit"), ("Command", "Navigate", "OnNavigate"),
        ("Command", "Up", "OnUp"), ("Command", "Down", "OnDown"), ("Command", "Left", "OnLeft"),
        ("Command", "Right", "OnRight"), ("Command", "B", "OnB"), ("Command", "A", "OnA"),
        ("GamePlay", "ButtonSubmit", "OnButtonSubmit"), ("GamePlay", "Navigate", "OnNavigate"),
        ("GamePlay", "Cancel", "CanselButton"), ("Command", "Exit", "GameExitButton"),
        ("GamePlay", "MusicSelectButton", "OnMusicSelectButton"),
        ("GamePlay", "Move", null), ("GamePlay", "Fire", "OnFire"), ("GamePlay", "AutoFire", "OnAutoFire"),
        ("GamePlay", "Speed", "OnSpeed"), ("GamePlay", "RightStickMove", "OnRightStickMove"),
        ("GamePlay", "Fire", "_SeceneExit"),
        ("GamePlay", "SceneReload", "_SeceneReload"), ("GamePlay", "TimeAdd", "_TimeAdd"),
        ("GamePlay", "OpDirectL", "_OpDirectL"),
    };
    /// <summary>
    /// Actions pressed by "hold" and not yet released; a second hold on the same action moves its
    /// value instead of pressing again.
    /// </summary>
    static System.Collections.Generic.List<InputAction> held = new System.Collections.Generic.List<InputAction>();

    public static void Start()
    {
        Engine.Reset();
        // Clears every per-run list so Start can be called again, for example between tests,
        // without output or hooks from the previous run.
        timeline.Clear(); held.Clear(); clicks.Clear(); validators.Clear(); showLines.Clear();
        // The handlers are attached only on the first Start; a later Start finds the Command map
        // already present and skips the loop, so no action gets its callbacks twice.
        if (Actions.FindActionMap("Command") == null)
        foreach (var (map, action, method) in Bindings)
        {
            var am = Actions.FindActionMap(map) ?? Actions.AddActionMap(map);
            // FindAction returns the existing action for repeated pairs such as GamePlay/Fire, so
            // that action gets one extra set of callbacks per entry: OnFire and _SeceneExit both
            // run on a Fire press.
            var a = am.FindAction(action) ?? am.AddAction(action);
            a.started += c => Call(method, c, action);
            a.performed += c => Call(method, c, action);
            a.canceled += c => Call(method, c, action);
        }
        SceneManager.Register("Scene_Title", BuildTitle);
        SceneManager.Register("Scene_TestRoom", BuildTestRoom);
        SceneManager.Register("AssistantSample1", () => BuildAssistantSample("AssistantSample1"));
        SceneManager.Register("AssistantSample2", () => BuildAssistantSample("AssistantSample2"));
        SceneManager.Register("TMP_DropdownSample", BuildDropdownSample);
        // Scenes are registered first, then every static method marked
        // RuntimeInitializeOnLoadMethod in the game's assembly runs, and only then does the title
        // scene load and the first frame tick.
        foreach (var m in typeof(GameManager).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                     .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
            m.Invoke(null, null);
        SceneManager.LoadScene("Scene_Title");
        Engine.Tick();
    }

    // The scene's PlayerInput calls the handler on the scripts; the ship's own move action gets the same stick.
    static void Call(string method, InputAction.CallbackContext c, string action)
    {
        // A scene loaded by this press has its own PlayerInput, which never saw the press.
        if (SceneManager.GetActiveScene().name != inputScene) return;
        // The Move action calls no script method; instead its phase is mirrored onto each
        // PlayerController's own action.
        if (action == "Move")
        {
            foreach (var pc in UnityEngine.Object.FindObjectsOfType<PlayerController>())
            {
                // moveAction is a private field, so it is read by reflection; a controller that
                // has not set it yet is skipped.
                var own = (InputAction)typeof(PlayerController).GetField("moveAction", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pc);
                if (own == null) continue;
                // started maps to Press, canceled to Release, and performed to Move with the new
                // stick value.
                if (c.canceled) own.Release(); else if (c.started) own.Press(c.ReadValue<Vector2>()); else own.Move(c.ReadValue<Vector2>());
            }
            return;
        }
        foreach (var mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            var m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Disabled behaviours are skipped, as Unity's message sending would skip them.
            if (m == null || !mb.enabled) continue;
            var ps = m.GetParameters();
            // A handler taking a CallbackContext receives every phase, while a parameterless
            // handler runs only on started, so it fires once per press.
            if (ps.Length == 1 && ps[0].ParameterType == typeof(InputAction.CallbackContext)) Invoke(mb, m, new object[] { c });
            else if (ps.Length == 0 && c.started) Invoke(mb, m, null);
        }
    }

    /// <summary>Runs one input line; returns an error text or null.</summary>
    static string inputScene;
    public static string Command(string line)
    {
        var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Remembers the scene active when the command began; Call drops callbacks once a different
        // scene is active.
        inputScene = SceneManager.GetActiveScene().name;
        switch (p[0])
        {
            case "wait":
                // For example, "wait 30" runs 30 frames; a missing or non-integer count returns an
                // error and runs nothing.
                if (p.Length < 2 || !int.TryParse(p[1], out int n)) return "wait needs a frame count";
                Engine.Run(n); return null;
            case "show": Show(); return null;
            case "scene":
                // A missing name, or a name whose Scene has a negative buildIndex, is refused
                // before any load is attempted.
                if (p.Length < 2 || new Scene(p[1]).buildIndex < 0) return "unknown scene " + (p.Length < 2 ? "" : p[1]);
                SceneManager.LoadScene(p[1]); return null;
            case "click":
            case "select":
            case "type":
                return Ui(p);
            case "hold":
            case "release":
                {
                    if (p.Length < 2) return p[0] + " needs <Map>/<Action>";
                    var a = Actions.FindAction(p[1]);
                    if (a == null) return "unknown action " + p[1];
                    // Release does not check whether the map is enabled, so a held action can
                    // always be let go.
                    if (p[0] == "release") { a.Release(); held.Remove(a); Engine.Tick(); return null; }
                    if (!a.enabled) return "action map of " + p[1] + " is disabled";
                    object v = Value(p, 2);
                    if (!held.Contains(a)) { a.Press(v); held.Add(a); } else a.Move(v);
                    Engine.Tick(); return null;
                }
            default:
                {
                    // Any other word must be a Map/Action path; it becomes a press that lasts one
                    // frame.
                    if (!p[0].Contains('/')) return "unknown command " + p[0];
                    var a = Actions.FindAction(p[0]);
                    if (a == null) return "unknown action " + p[0];
                    // Press reports false when the action's map is disabled, and in that case no
                    // frame is ticked.
                    if (!a.Press(Value(p, 1))) return "action map of " + p[0] + " is disabled";
                    Engine.Tick();
                    // The release's callbacks are still checked against the scene the press was
                    // made in, so a scene loaded by the press never sees the release.
                    a.Release();
                    // Afterwards the filter follows the scene that is now active.
                    inputScene = SceneManager.GetActiveScene().name;
                    Engine.Tick();
                    return null;
                }
        }
    }
    /// <summary>
    /// Two floats after index i make a Vector2, so "GamePlay/Move 0 -1" gives (0, -1); fewer than
    /// two, or one that fails to parse, gives a plain 1f button value.
    /// </summary>
    static object Value(string[] p, int i) =>
        p.Length >= i + 2 && float.TryParse(p[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float x)
                          && float.TryParse(p[i + 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float y)
            ? new Vector2(x, y) : (object)1f;

    /// <summary>Lines that builders add to `show` for state no text shows (positions, alphas), shown while their object is active.</summary>
    static readonly System.Collections.Generic.List<(Component owner, Func<string> line)> showLines = new System.Collections.Generic.List<(Component, Func<string>)>();
    public static void Show()
    {
        // The time scale is printed only while it differs from 1.
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + (Time.timeScale != 1f ? " (time scale " + Time.timeScale + ")" : ""));
        foreach (var t in UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>().Where(t => t.enabled))
            Console.WriteLine("  text " + t.name + ": " + t.text.Replace("\n", "\\n"));
        Console.WriteLine("  music: MusicManager x" + UnityEngine.Object.FindObjectsOfType<MusicManager>().Length + ", number " + MusicManager.instance?._bgmSelectNumber
            + ", hudson SE " + MusicManager.instance?._hudsonSE + ", BGM [" + string.Join(", ", KanKikuchi.AudioManager.BGMManager.Instance.GetCurrentAudioNames()) + "], sources ["
            + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name + " at " + a.time.ToString("0.00"))) + "]");
        if (GameManager.instance != null) Console.WriteLine("  game: start " + GameManager.instance._gameStart + ", emitter lock " + GameManager.instance._enemyEmitterLock + ", score " + GameManager.instance._score);
        // Lines whose owner was destroyed are dropped for good; lines whose owner is merely
        // inactive are kept but not printed.
        showLines.RemoveAll(l => !l.owner);
        foreach (var l in showLines.Where(l => l.owner.gameObject.activeInHierarchy)) Console.WriteLine("  " + l.line());
        // Objects marked _noHitChara, such as bullets, are left out of the enemy list.
        var foes = UnityEngine.Object.FindObjectsOfType<EnemyHP>().Where(e => !e._noHitChara).Select(e => $"{e.name} HP{e._enemyHP} ({e.transform.position.x:0.#}, {e.transform.position.y:0.#})");
        if (foes.Any()) Console.WriteLine("  enemies: " + string.Join(", ", foes) + "; score " + GameManager.instance._score);
        // Active objects are grouped by name, so five spawned Zako000 print as "Zako000 x5".
        Console.WriteLine("  objects: " + string.Join(", ", Engine.AllObjects.Where(g => g.activeInHierarchy).GroupBy(g => g.name).Select(g => g.Key + " x" + g.Count())));
    }
}
