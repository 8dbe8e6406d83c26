// The ship's shield, gauges, status lines, damage and respawn, through the start's Scene_TestRoom and
// its input: a rock (AIREnemy) sits 6 below the ship, a turret (GNDEnemy) 3 to its right.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShieldTests
{
    static readonly string[] Start = { "wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit", "wait 70", "hold GamePlay/Move 0 -1", "wait 34" };
    static readonly string[] Again = { "hold GamePlay/Move 0 1", "wait 20", "hold GamePlay/Move 0 -1", "wait 24" };
    static GameManager GM => GameManager.instance;
    static void Do(params string[] lines) { foreach (var l in lines) Host.Command(l); }

    [Fact]
    public void ContactsLowerTheShieldUntilItBreaksThenTheShipDiesRespawnsAndTheShieldRecovers()
    {
        var o = Run.Play(File.ReadAllLines("../../../../../example/Play/shield.txt").Where(l => !l.StartsWith("#")).ToArray());
        Assert.Contains("shield: gauge 0.94, cyan x0.9, no-hit 0 s, Item_Shields, GaugeS fill 0.94, GaugeE fill 0.50, ship (1.5, 0)", o); // the turret: nothing
        Assert.Contains("shield: gauge 0.67, green x0.8, no-hit 0.4 s, Item_Shields2, GaugeS fill 0.67", o);
        Assert.Contains("shield: gauge 0.70, green x0.8, no-hit 0.1 s", o);                                  // within the window: charging
        Assert.Contains("shield: gauge 0.17, red x0.5", o);
        Assert.Contains("shield: gauge 0.00 BROKEN, white x1, no-hit 7.78 s, Item_Shields5, GaugeS fill 0.00", o);
        foreach (var t in new[] { "SystemStatus: SHIELD BROKEN !!", "GameSystemInfo: SHIELD SYSTEM DOWN", "SystemStatus: PLAYER OUT!!", "damageHitPointText: 1",
                                  "SystemStatus: SHIELD SYSTEM RECOVERED", "GameSystemInfo: SHIELD SYSTEM ONLINE" })
            Assert.Contains("text " + t, o);
        Assert.Contains("[Audio] GameSystemInfo: SystemInfoSE", o);
        Assert.Contains("OUT, damage effect at", o);
        Assert.Contains("[Audio] MusicManager: playerVoiceList7", o);   // _Fukki: back in play
        Assert.False(GM._playerDeath);
        Assert.Equal(1f, GM._shieldGauge);
        Assert.Equal(1f, GameObject.Find("GaugeS").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.False(GameObject.Find("damageHitEffect"));              // _AnimationEnd hid it
    }

    // Rules the job rests on.
    [Theory]
    [InlineData(8, false)]   // back within the 0.5 s no-hit window: not counted
    [InlineData(20, true)]
    public void AContactCountsOnlyOutsideTheNoHitWindow(int frames, bool counted)
    {
        Run.Play(Start);
        float g = GM._shieldGauge;
        Do("hold GamePlay/Move 0 1", "wait " + frames, "hold GamePlay/Move 0 -1", "wait " + (frames + 4));
        Assert.Equal(counted, GM._shieldGauge < g);
    }

    [Fact]
    public void TheShieldBreaksAtZeroAndOnlyThenAfterOneSecondCanTheShipBeHit()
    {
        Run.Play(Start.Concat(Again).Concat(Again).ToArray());
        Assert.False(GM._shieldBroken);
        Do(Again);                                  // the fourth contact takes the gauge below zero
        Assert.True(GM._shieldBroken);
        float g = GM._shieldGauge;                  // 0, plus the charge step of that Update
        Assert.InRange(g, 0f, 0.002f);
        Do(Again);                                  // broken: the shield takes nothing, the ship is in its grace second
        Assert.Equal(g, GM._shieldGauge);
        Assert.False(GM._playerDeath);
        Do("hold GamePlay/Move 0 1", "wait 20", "hold GamePlay/Move 0 0", "wait 30", "hold GamePlay/Move 0 -1", "wait 24");
        Assert.True(GM._playerDeath);
    }
}
