// Scene_TestRoom: the ship's shield and its gauges, status lines, damage effect, and the ship's
// death and respawn, as the scene and its prefabs hold them.
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Host
{
    static void BuildShield(Transform canvas)
    {
        var player = GameObject.Find("Player");
        var pc = player.GetComponent<PlayerController>();
        object Field(object o, string f) => o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

        // The shield around the ship. ShieldGaugeManager, the older shield that keeps its own gauge and
        // text, is left out: beside Shield_Default both would fight over GameManager's gauge.
        var shield = Make("Shield", player.transform, "PlayerShield");
        shield.AddComponent<SpriteRenderer>().material = new Material { name = "PL_Shield" };
        var shieldAnim = shield.AddComponent<Animator>();
        var col = shield.AddComponent<CircleCollider2D>();
        col.isTrigger = true; col.radius = 1.5f;
        var sd = Fill(shield.AddComponent<Shield_Default>(), 1);
        sd._damagePoint = 1;

        // Gauges and status lines on the canvas.
        var gaugeS = Add<Image>("GaugeS", canvas);
        Set(Add<UI_GaugeS>("UI_GaugeS", canvas), "image", gaugeS.gameObject);
        var gaugeE = Add<Image>("GaugeE", canvas);
        gaugeE.gameObject.AddComponent<UI_GaugeE>().GaugeE = gaugeE;
        Fill(gaugeE.GetComponent<UI_GaugeE>());
        var items = Add<Animator>("Item_Shields", canvas);
        items.gameObject.AddComponent<Item_Shields>();
        var status = Add<TextMeshProUGUI>("SystemStatus", canvas);
        status.gameObject.AddComponent<UI_SystemStatusTMP>();
        var info = Add<TextMeshProUGUI>("GameSystemInfo", canvas);
        info.gameObject.AddComponent<Animator>();
        info.gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("SystemInfoSE", 44100, 1, 44100, false);
        var gsi = info.gameObject.AddComponent<GameSystemInfo>();
        Set(gsi, "text", info); Set(gsi, "_textA", "SHIELD SYSTEM DOWN"); Set(gsi, "_textB", "SHIELD SYSTEM ONLINE");
        info.gameObject.SetActive(false);

        // The ship's damage effect (PlayerController's _damageHitEffect), saved inactive.
        var hit = (GameObject)Field(pc, "_damageHitEffect");
        hit.SetActive(false);
        hit.AddComponent<Animator>();
        var dmg = hit.AddComponent<PLDamageEffects>();

        // A rock in the air below the ship and a ground turret to its right, to fly into.
        var rock = Make("Rock", null, "AIREnemy");
        rock.transform.position = player.transform.position + new Vector3(0, -6);
        rock.AddComponent<BoxCollider2D>().isTrigger = true;
        var turret = Make("Turret", null, "GNDEnemy");
        turret.transform.position = player.transform.position + new Vector3(3, 0);
        turret.AddComponent<BoxCollider2D>().isTrigger = true;

        // Animation events: the shield's broken and recovery clips show the info line (its clip ends
        // with _SetActiveFalse), the broken clip ends with _ShildRecover, the damage effect's clip with
        // _AnimationEnd, the model's death clip with _Fukki.
        bool broken = false, dead = false, effect = false;
        Every(shield, () =>
        {
            if (shieldAnim.GetBool("_shieldBroken") != broken)
            {
                broken = !broken;
                info.gameObject.SetActive(true);
                At(90, () => Invoke(gsi, "_SetActiveFalse"));
                if (broken) At(360, () => Invoke(sd, "_ShildRecover"));
            }
            if (hit.activeSelf && !effect) { effect = true; At(30, () => { Invoke(dmg, "_AnimationEnd"); effect = false; }); }
            if (GameManager.instance._playerDeath && !dead)
            {
                dead = true;
                At(120, () =>
                {
                    foreach (var m in Object.FindObjectsOfType<VicViper_Move>()) Invoke(m, "_Fukki");
                    foreach (var m in Object.FindObjectsOfType<TidusMove>()) Invoke(m, "_Fukki");
                    dead = false;
                });
            }
        });

        var colours = new[] { ("white", Color.white), ("cyan", Color.cyan), ("green", Color.green), ("yellow", Color.yellow), ("orange", new Color(1f, 0.5f, 0f)), ("red", Color.red) };
        var states = new[] { "Item_Shields", "Item_Shields1", "Item_Shields2", "Item_Shields3", "Item_Shields4", "Item_Shields5" };
        ShowLine(sd, () =>
        {
            var gm = GameManager.instance;
            var p = player.transform.position;
            return $"shield: gauge {gm._shieldGauge:0.00}{(gm._shieldBroken ? " BROKEN" : "")}, {colours.FirstOrDefault(c => c.Item2 == shield.GetComponent<Renderer>().material.color).Item1} x{shield.transform.localScale.x:0.##}"
                + $", no-hit {(float)Field(sd, "noHitCounter"):0.##} s, {states.FirstOrDefault(s => items.GetCurrentAnimatorStateInfo(0).IsName(s))}"
                + $", GaugeS fill {gaugeS.fillAmount:0.00}, GaugeE fill {gaugeE.fillAmount:0.00}, ship ({p.x:0.#}, {p.y:0.#}){(gm._playerDeath ? " OUT" : "")}"
                + (hit.activeSelf ? $", damage effect at {hit.transform.eulerAngles.z:0} deg" : "");
        });
        ShowLine(status, () => $"status line alpha {status.color.a:0}");
    }
}
