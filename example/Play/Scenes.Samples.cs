// The libraries' sample scenes: the audio assistant's two scenes and the TextMesh Pro dropdown and
// input validator sample, with the UI calls that their buttons, dropdowns and input fields make.
using System;
using System.Collections.Generic;
using KanKikuchi.AudioManager;
using TMPro;
using TMPro.Examples;
using UnityEngine;

public static partial class Host
{
    // What the scene wires to each UI object: a button's OnClick call and an input field's validator.
    static readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();
    static readonly Dictionary<GameObject, TMP_InputValidator> validators = new Dictionary<GameObject, TMP_InputValidator>();

    static void BuildAssistantSample(string name)
    {
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>();
        var bgm = Add<BGMAssistant>("BGMAssistant");
        bgm.AudioClip = Sound(name + "_BGM", 30); bgm.IsAutoPlay = true;
        var button = Add<AssistantSampleButton>("Button", Make("Canvas").transform);
        clicks[button.gameObject] = button.LoadScene;
    }

    static void BuildDropdownSample()
    {
        var canvas = Make("Canvas").transform;
        var sample = Add<DropdownSample>("DropdownSample", canvas);
        Set(sample, "text", Add<TextMeshProUGUI>("Text", canvas));
        foreach (var (name, value) in new[] { ("DropdownWithoutPlaceholder", 0), ("DropdownWithPlaceholder", -1) })
        {
            var d = Add<TMP_Dropdown>(name, canvas);
            d.value = value;
            foreach (var o in new[] { "Option A", "Option B", "Option C" }) d.options.Add(new TMP_Dropdown.OptionData(o));
            Set(sample, char.ToLower(name[0]) + name.Substring(1), d);
        }
        clicks[Make("Button", canvas)] = sample.OnButtonClick;
        validators[Add<TextMeshProUGUI>("DigitField", canvas).gameObject] = new TMP_DigitValidator();
        validators[Add<TextMeshProUGUI>("PhoneField", canvas).gameObject] = new TMP_PhoneNumberValidator();
    }

    /// <summary>The UI commands: click, select and type on a named object of the scene.</summary>
    static string Ui(string[] p)
    {
        if (p.Length < (p[0] == "click" ? 2 : 3)) return p[0] + " needs an object" + (p[0] == "click" ? "" : " and a value");
        var g = GameObject.Find(p[1]);
        if (p[0] == "click")
        {
            if (g == null || !clicks.TryGetValue(g, out var click)) return "no button " + p[1];
            click(); return null;
        }
        if (p[0] == "select")
        {
            var d = g == null ? null : g.GetComponent<TMP_Dropdown>();
            if (d == null || !int.TryParse(p[2], out int v)) return "no dropdown " + p[1] + " or no index " + p[2];
            d.value = v; return null;
        }
        if (g == null || !validators.TryGetValue(g, out var validator)) return "no input field " + p[1];
        var field = g.GetComponent<TMP_Text>();
        string text = field.text; int pos = text.Length;
        foreach (var ch in string.Join(" ", p, 2, p.Length - 2)) validator.Validate(ref text, ref pos, ch);
        field.text = text;
        Console.WriteLine(p[1] + ": " + text);
        return null;
    }
}
