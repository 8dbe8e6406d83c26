// Scene_TestRoom: scene controls, debug displays, camera and the moving backgrounds and map.
// Scene_Title: the quit screen that captures the scene and quits.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static partial class Host
{
    /// <summary>
    /// ShowLine only records the owner and the text function as a pair in showLines.
    /// </summary>
    static void ShowLine(Component owner, Func<string> line) => showLines.Add((owner, line));
    static Renderer Painted(GameObject g, int materials = 1)
    {
        var r = g.AddComponent<Renderer>();
        // Each material is named after the object plus its index: MapGround with 2 materials gives
        // MapGround0 and MapGround1.
        r.materials = Enumerable.Range(0, materials).Select(i => new Material { name = g.name + i }).ToArray();
        // material and sharedMaterial are both set to the first material, so code that reads
        // either one sees the same object.
        r.material = r.sharedMaterial = r.materials[0];
        return r;
    }
    static RuntimeAnimatorController StageClips(params (string name, float length)[] clips) => new RuntimeAnimatorController
        { animationClips = clips.Select(c => new AnimationClip { name = c.name, length = c.length }).ToArray() };
    /// <summary>
    /// F2 uses the invariant culture, so 1.5 always prints as "1.50" with a point, whatever the
    /// machine's locale.
    /// </summary>
    static string F2(float v) => v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

    static void BuildStage(Transform canvas)
    {
        // The run's clock counts up toward its total, as the items builder sets it.
        UnityEngine.Object.FindObjectOfType<Timer_CountDown>()._countDownGame = false;

        var debugs = Make("Debugs", canvas);
        // GetChild(0), (1) and (2) rely on the order of the three Add calls. Reordering these
        // lines would hand each script another one's text.
        Add<TextMeshProUGUI>("DebugInfo", debugs.transform).gameObject.AddComponent<UI_DebugInfo>()._debugInfo = debugs.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        Add<TextMeshProUGUI>("FPSDisplay", debugs.transform).gameObject.AddComponent<FPSDisplay>().textMeshPro = debugs.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        Add<TextMeshProUGUI>("PerformanceMonitor", debugs.transform).gameObject.AddComponent<PerformanceMonitor>().tmpText = debugs.transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        var sc = Add<SceaneController>("SceaneController");
        sc._debugs = debugs;
        Set(sc, "_statusBoard", new[] { Make("StatusBoard1", canvas), Make("StatusBoard2", canvas) });
        // Fill comes last, so _debugs and the two status boards are kept and only fields still
        // empty get placeholders.
        Fill(sc);
        ShowLine(sc, () => "score " + GameManager.instance._score + ", item multiple x" + GameManager.instance._itemMultiples);

        var cam = Camera.main.gameObject.AddComponent<CameraController>();
        // This needs the Player that BuildShip makes earlier. Without it, Find returns null and
        // .transform throws.
        cam.player = GameObject.Find("Player").transform;
        ShowLine(cam, () => "camera x " + F2(cam.transform.position.x) + " (ship x " + F2(cam.player.position.x) + ")");

        // Backgrounds: the starfield, a looping and a creeping layer, a scrolling texture.
        var stars = Add<ParticleSystem>("BackGround_Star");
        stars.loop = true;
        var psr = stars.gameObject.AddComponent<ParticleSystemRenderer>();
        stars.gameObject.AddComponent<BackGround_Star>()._particleSystem = stars;
        ShowLine(stars, () => "stars speed " + F2(stars.simulationSpeed) + " length " + F2(psr.lengthScale) + " exp scroll x" + F2(GameManager.instance._ExpScrollMultiple));
        var bg = Add<ScrollBG>("ScrollBG");
        // The layer scrolls from y 20 down to y -20 at speed 2.
        bg.scrollSpeed = 2; bg.startPos = new Vector3(0, 20, 0); bg.endPos = new Vector3(0, -20, 0);
        var stop = Add<StopBG>("StopBG");
        var tex = Make("ScrollTexture");
        var texR = Painted(tex);
        tex.AddComponent<ScrollTexture>();
        ShowLine(bg, () => "ScrollBG y " + F2(bg.transform.position.y) + ", StopBG y " + F2(stop.transform.position.y) + ", ScrollTexture offset " + texR.material.mainTextureOffset);

        // The map: its controller moves the map pieces and tells them when the game ends. It comes in
        // as play starts (a piece enabled while the game is over hides itself).
        var map = Add<MapControler>("MapControler");
        map.gameObject.SetActive(false);
        // The map turns on after 60 frames, the same delay that the ship's start events and the
        // board's _StartRoutine are given.
        At(60, () => map.gameObject.SetActive(true));
        // The map travels toward y -100 at 0.5.
        map.moveSpeed = 0.5f; map.endPosition = new Vector3(0, -100, 0);
        var pieces = Make("Map", map.transform);
        var ground = Make("MapGround", pieces.transform);
        // The ground has two materials, and the status line joins both alphas with "/".
        var groundR = Painted(ground, 2);
        ground.AddComponent<MapMaterialsErase>();
        var lava = Make("Map_SSLava", pieces.transform);
        lava.AddComponent<Animator>().runtimeAnimatorController = StageClips(("Map_SSLava", 1f), ("Map_SSLavaR", 1f));
        lava.AddComponent<Map_SSLava>()._AnimationFrip = true;
        var warp = Make("WarpEffectMap", pieces.transform).AddComponent<Animator>();
        warp.runtimeAnimatorController = StageClips(("Idle", 1f), ("GameComplete", 2f));
        warp.gameObject.AddComponent<WarpEffectMap>();
        // _moveMaps is the Map container, so all three pieces move together as its children.
        Set(map, "_moveMaps", pieces);
        // A piece flown backwards that leaves past its end.
        var back = Add<MapControler>("MapControlerBack");
        // The back map runs in reverse at speed 2, starting at y -10 with its end at y -6.
        back.moveSpeed = 2; back._backMove = true; back.startPosition = new Vector3(0, -10, 0); back.endPosition = new Vector3(0, -6, 0);
        Set(back, "_moveMaps", Make("MapBack", back.transform));
        ShowLine(map, () => "map y " + F2(pieces.transform.position.y) + ", ground alphas " + string.Join("/", groundR.materials.Select(m => F2(m.color.a))) + (ground.activeSelf ? "" : " (hidden)")
            + ", lava " + lava.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Map_SSLavaR") + ", warp " + warp.GetCurrentAnimatorStateInfo(0).IsName("GameComplete"));

        // Effects: a pulsing and a stepping alpha, a sprite sheet, a tumbling cube, particles that end.
        var pulse = Make("MaterialAlphaControll");
        var pulseR = Painted(pulse);
        pulse.AddComponent<MaterialAlphaControll>().speed = 0.5f;
        var sight = Add<EmissionController>("EmissionController");
        // The sight steps through the alpha values 1, 0.5 and 0.25.
        sight.targetMaterial = new Material { name = "Sight" }; sight.alphaValues = new[] { 1f, 0.5f, 0.25f };
        var sheet = Make("SpriteAnimationController");
        var sheetR = Painted(sheet);
        sheet.AddComponent<SpriteAnimationController>().spriteSheetSize = new Vector2Int(4, 2);
        var cube = Add<MeshFilter>("RotateObject");
        // The mesh has 36 triangle indices (12 triangles) and 24 vertices, which are a cube's
        // counts with separate vertices per face.
        cube.sharedMesh = new Mesh { name = "Cube", triangles = new int[36], vertexCount = 24 };
        cube.gameObject.AddComponent<RotateObject>();
        ShowLine(pulseR, () => "pulse alpha " + F2(pulseR.material.color.a) + ", sight alpha " + F2(sight.targetMaterial.color.a)
            + ", sheet offset " + sheetR.sharedMaterial.GetTextureOffset("_BaseMap") + ", cube " + cube.transform.rotation);
        var hit = Add<ParticleSystem>("BulletHit");
        // The hit particles last 0.5 seconds and the treasure star below lasts 1 second.
        hit.duration = 0.5f;
        hit.gameObject.AddComponent<ParticleSystemController>();
        var star = Add<ParticleSystem>("TreasureStar", Make("ExpUp").transform);
        star.duration = 1f;
        star.gameObject.AddComponent<ParticleSystemControllerT>();
    }

    /// <summary>The title's quit screen: its clip captures the scene as it opens and quits at its end.</summary>
    static GameObject BuildQuitScreen(Transform canvas)
    {
        var anim = Add<Animator>("GameQuitScreen", canvas);
        // QuitOpen lasts 0.1 seconds and GameQuit lasts 2 seconds.
        anim.runtimeAnimatorController = StageClips(("QuitOpen", 0.1f), ("GameQuit", 2f));
        var image = Add<Image>("QuitImage", anim.transform);
        var cap = anim.gameObject.AddComponent<CaptureSceneToUIImage>();
        cap.targetImage = image;
        anim.Play("QuitOpen");
        anim.clipEnded += (a, s) =>
        {
            // When QuitOpen ends, the scene is captured first and then GameQuit starts, so the
            // image holds the scene as the screen opens. When any other clip ends, _GameQuitScreen
            // runs.
            if (s == "QuitOpen") { Invoke(cap, "CaptureScene"); a.Play("GameQuit"); }
            else Invoke(cap, "_GameQuitScreen");
        };
        // The line shows the captured texture's width and height, or "none" while the image has no
        // sprite.
        ShowLine(image, () => "image QuitImage: " + (image.sprite ? "capture " + image.sprite.texture.width + " x " + image.sprite.texture.height : "none"));
        return anim.gameObject;
    }
}
