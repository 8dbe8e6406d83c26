// The ship's shield, gauges, status lines, damage and respawn, through the start's Scene_TestRoom and
// its input: a rock (AIREnemy) sits 6 below the ship, a turret (GNDEnemy) 3 to its right.
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShieldTests
{
    static readonly string[] Start = { "wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit", "wait 70", "hold GamePlay/Move 0 -1", "wait 34" };
    static readonly string[] Again = { "hold GamePlay/Move 0 1", "wait 20", "hold GamePlay/Move 0 -1", "wait 24" };
    static GameManager GM => GameManager.instance;

    [Fact]
    public void ContactsLowerTheShieldUntilItBreaksThenTheShipDiesRespawnsAndTheShieldRecovers()
    {
        var o = Run.Play(Run.Input("shield.txt"));
        var s = o.Split('\n').Where(l => l.Contains("shield: gauge")).ToArray();   // one per show
        string P(int i, string re) => Regex.Match(s[i], re).Groups[1].Value;
        float F(int i, string key) => float.Parse(P(i, key + @"([\d.]+)"), CultureInfo.InvariantCulture);
        float G(int i) => F(i, "gauge ");
        float E(int i) => F(i, "GaugeE fill ");
        float X(int i) => F(i, @"[a-z]+ x");
        Assert.Equal(14, s.Length);
        for (int i = 0; i < s.Length; i++) Assert.Equal(G(i), F(i, "GaugeS fill "));        // GaugeS shows the gauge
        Assert.True(G(1) >= G(0));                                                        // the turret (ground): nothing
        Assert.True(G(2) < G(1) && G(3) > G(2) && G(4) < G(3) && G(5) < G(4));            // the rock; in the window it charges
        Assert.True(X(2) < X(0) && X(4) < X(2) && X(5) < X(4));                          // the shield shrinks as it falls
        Assert.Equal(5, new[] { 0, 2, 4, 5, 6 }.Select(i => P(i, @"s, (Item_Shields\d?)")).Distinct().Count());
        Assert.Contains("gauge 0.00 BROKEN, white x1", s[6]);
        Assert.Contains("OUT, damage effect at", s[7]);                                    // the ship hit after its grace second
        Assert.DoesNotContain("damage effect", s[8]);                                     // _AnimationEnd hid it
        Assert.Contains("OUT", s[8]);
        Assert.DoesNotContain("OUT", s[9]);                                               // _Fukki: back in play, still broken
        Assert.Contains("BROKEN", s[9]);
        Assert.DoesNotContain("BROKEN", s[10]);                                           // _ShildRecover
        Assert.True(G(10) > 0 && G(11) == 1);
        Assert.True(E(6) > E(0) && E(12) < E(11) && E(13) > E(12));                       // energy: charges, the option drains it, parked it refills
        Assert.Contains("option deployed", o);
        int At(string t) { int i = o.IndexOf(t); Assert.True(i >= 0, t); return i; }
        Assert.True(At("text SystemStatus: SHIELD BROKEN !!") < At("text GameSystemInfo: SHIELD SYSTEM DOWN"));
        Assert.True(At("[Audio] GameSystemInfo: SystemInfoSE") < At("text SystemStatus: PLAYER OUT!!"));
        Assert.True(At("text damageHitPointText: 1") < At("[Audio] MusicManager: playerVoiceList7"));       // _Fukki's voice
        Assert.True(At("playerVoiceList7") < At("text SystemStatus: SHIELD SYSTEM RECOVERED"));
        Assert.True(At("text GameSystemInfo: SHIELD SYSTEM ONLINE") > At("playerVoiceList7"));
        Assert.False(GM._playerDeath);
        Assert.False(GameObject.Find("damageHitEffect"));
    }

    // Rules the job rests on.
    [Theory]
    [InlineData(8, false)]   // back within the 0.5 s no-hit window: not counted
    [InlineData(20, true)]
    public void AContactCountsOnlyOutsideTheNoHitWindow(int frames, bool counted)
    {
        Run.Play(Start);
        float g = GM._shieldGauge;
        Run.More("hold GamePlay/Move 0 1", "wait " + frames, "hold GamePlay/Move 0 -1", "wait " + (frames + 4));
        Assert.Equal(counted, GM._shieldGauge < g);
    }

    [Fact]
    public void TheShieldBreaksAtZeroAndOnlyThenAfterOneSecondCanTheShipBeHit()
    {
        Run.Play(Start.Concat(Again).Concat(Again).ToArray());
        Assert.False(GM._shieldBroken);
        Run.More(Again);                            // the fourth contact takes the gauge below zero
        Assert.True(GM._shieldBroken);
        float g = GM._shieldGauge;                  // 0, plus the charge step of that Update
        Assert.InRange(g, 0f, 0.002f);
        Run.More(Again);                            // broken: the shield takes nothing, the ship is in its grace second
        Assert.Equal(g, GM._shieldGauge);
        Assert.False(GM._playerDeath);
        Run.More("hold GamePlay/Move 0 1", "wait 20", "hold GamePlay/Move 0 0", "wait 30", "hold GamePlay/Move 0 -1", "wait 24");
        Assert.True(GM._playerDeath);
    }
}
