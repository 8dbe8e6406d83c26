// The music: MusicBox's gameplay BGM prefabs (on the persistent MusicManager) and the banner of Scene_TestRoom.
using KanKikuchi.AudioManager;
using TMPro;
using System.Linq;
using UnityEngine;

public static partial class Host
{
    /// <summary>
    /// Sound makes a mono clip at 44100 samples per second, with the length truncated to whole
    /// samples: 8 seconds gives 352800 samples and 0.5 seconds gives 22050.
    /// </summary>
    static AudioClip Sound(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>A prefab that plays its intro on its AudioSource, then activates its loop object.</summary>
    static GameObject IntroPrefab(string name, string track, string artist, float intro, out GameObject loop)
    {
        var g = Make(name);
        var a = g.AddComponent<AudioSource>();
        // An intro of 0 leaves the AudioSource with no clip, which is what each medley below
        // passes. With playOnAwake off, the source does not start by itself on Awake.
        a.clip = intro > 0 ? Sound(name + "_Intro", intro) : null; a.playOnAwake = false;
        var mb = g.AddComponent<MusicBoxBGMAssistant>();
        mb._musicNumber = track; mb._artistName = artist;
        // The loop object is a child of the prefab and is saved inactive. It is handed back
        // through the out parameter so that each caller can add its own looping parts. Set then
        // writes it into the private _loopMusicObject by reflection.
        loop = Make(name + "_Loop", g.transform);
        loop.SetActive(false);
        Set(mb, "_loopMusicObject", loop);
        return g;
    }
    /// <summary>
    /// Track puts a BGMAssistant on a new child and gives it an OR_BGMObject that shares the same
    /// clip. The loop point is a quarter of the length, so 30 seconds gives 7.5 and 60 seconds
    /// gives 15.
    /// </summary>
    static BGMAssistant Track(string name, Transform parent, float seconds)
    {
        var a = Add<BGMAssistant>(name, parent);
        a.AudioClip = Sound(name, seconds); a.IsAutoPlay = true;
        var or = a.gameObject.AddComponent<OR_BGMObject>();
        or.audioClip = a.AudioClip; or.loopPoint = seconds / 4;
        return a;
    }

    static void MusicBoxOn(GameObject manager)
    {
        var box = manager.AddComponent<MusicBox>();
        // The list starts with the empty BGM_NoneMusic prefab at index 0. Entries are appended in
        // the order shown, so the numbered comments below match list indices 1 to 4.
        box.gameObjectList = new System.Collections.Generic.List<GameObject> { Engine.Prefab(Make("BGM_NoneMusic")) };
        // 1: intro, then a looping section on an AudioSource kept by LoopSoundScript.
        var star = IntroPrefab("BGM_AShootingStar", "A Shooting Star", "Motoaki Furukawa", 1, out var loop);
        var src = loop.AddComponent<AudioSource>();
        src.clip = Sound("AShootingStar_Loop", 8); src.loop = true;
        var ls = loop.AddComponent<LoopSoundScript>();
        // The loop markers are in seconds and fall inside the 8-second looping clip.
        ls.audioSource = src; ls.loopStartTime = 2; ls.loopEndTime = 4;
        // 2: intro on the AudioSource, loop by BGMAssistant.
        var quad = IntroPrefab("BGM_QuadFighterK", "Quad Fighter K", "Takeaki Kunimoto", 2, out loop);
        Track("QuadFighterK_Loop", loop.transform, 30);
        box.gameObjectList.Add(Engine.Prefab(star));
        box.gameObjectList.Add(Engine.Prefab(quad));
        // 3-4: medleys stepping to the next track as the score passes each threshold.
        foreach (var (name, artist, thresholds) in new[] { ("SOLDIER BLADE Medley", "Keita Hoshi,Makiko Tanifuji", new[] { 1000, 3000 }),
                                                           ("Kukeiha Club Medley", "Arrenged Motoaki Furukawa", new[] { 2000, 5000 }) })
        {
            // Spaces are removed from the name, so "SOLDIER BLADE Medley" becomes the prefab
            // BGM_SOLDIERBLADEMedley.
            var medley = IntroPrefab("BGM_" + name.Replace(" ", ""), name, artist, 0, out loop);
            // _hudsonSE is true only for a name that starts with SOLDIER, so only the first medley
            // gets it.
            Set(medley.GetComponent<MusicBoxBGMAssistant>(), "_hudsonSE", name.StartsWith("SOLDIER"));
            var sb = loop.AddComponent<BGM_SB>();
            Set(sb, "_scoreThresholds", thresholds);
            // Each medley gets three 60-second tracks under its loop object, one more than its two
            // thresholds. For the first medley they are SOLDIERBLADEMedley_0 to _2.
            Set(sb, "_medlayBGM", new[] { 0, 1, 2 }.Select(i => Track(name.Replace(" ", "") + "_" + i, loop.transform, 60).gameObject).ToArray());
            box.gameObjectList.Add(Engine.Prefab(medley));
        }
    }

    static void BuildMusic(Transform canvas)
    {
        // The disk jockey's two text fields are its own children, created under the Animator
        // object on the canvas.
        var dj = Add<Animator>("UI_DiskJocky", canvas).gameObject.AddComponent<UI_DiskJocky>();
        dj._musicNumber = Add<TextMeshProUGUI>("MusicNumber", dj.transform);
        dj._artists = Add<TextMeshProUGUI>("Artists", dj.transform);
    }
}
