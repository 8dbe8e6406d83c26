// The ship: movement and speed, shots, options (through the start's scene and input).
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipTests
{
    /// <summary>
    /// The opening: title, submit on the Command map, then PLAY on the GamePlay map.
    /// </summary>
    static readonly string[] Room = { "wait 2", "Command/ButtonSubmit", "wait 10", "GamePlay/ButtonSubmit" };
    /// <summary>
    /// Looked up again on every use, so it always reads the current run's Player.
    /// </summary>
    static Transform Ship => GameObject.Find("Player").transform;
    /// <summary>
    /// Counts only the active objects in the named pool's list, which are the shots in flight.
    /// </summary>
    static int Shots(string pool) => GameObject.Find(pool).GetComponent<ObjectPooledCtrl>().listOfPooledObjects.Count(b => b.activeSelf);
    /// <summary>
    /// Counts the objects in Engine.AllObjects that are active in the hierarchy and have exactly
    /// this name, such as "HitEffect(Clone)".
    /// </summary>
    static int Active(string name) => Engine.AllObjects.Count(g => g.activeInHierarchy && g.name == name);

    [Fact]
    public void ChosenShipFliesStopsAtTheEdgeAndSpeedsUp()
    {
        // The command unlocks VicViper, chosen on the title's option page (its fourth row), then PLAY; the stick is locked until the start animation ends.
        Run.Play("wait 2", "Command/Up", "Command/Up", "Command/Down", "Command/Down", "Command/Left", "Command/Right", "Command/Left", "Command/Right",
            "Command/B", "Command/A", "Command/ButtonSubmit", "wait 5", "GamePlay/Navigate 0 -1", "GamePlay/MusicSelectButton", "GamePlay/Navigate 0 -1",
            "GamePlay/Navigate 0 -1", "GamePlay/Navigate 0 -1", "GamePlay/Navigate 1 0", "GamePlay/Cancel", "GamePlay/ButtonSubmit",
            "hold GamePlay/Move 1 0", "wait 30", "release GamePlay/Move");
        Assert.NotNull(Ship.GetComponentInChildren<VicViper_Move>());
        // The stick held during the start animation did not move the ship from the origin.
        Assert.Equal(Vector3.zero, Ship.position);
        var o = Run.More("wait 60", "hold GamePlay/Move 1 0", "wait 30", "release GamePlay/Move", "wait 10");
        Assert.Contains("VO82_DestroyThemAll", o);
        Assert.Equal(8f * 31 / 60, Ship.position.x, 3); // 31 frames at base speed 8
        Run.More("hold GamePlay/Move 1 -1", "wait 300", "release GamePlay/Move", "GamePlay/Speed");
        // 300 frames on the diagonal are enough to reach both clamps, x 17 and y -14.
        Assert.Equal(new Vector3(17, -14, 0), Ship.position);
        // One Speed press raises the multiplier to 1.25 and shows the Speed1 state.
        Assert.Equal(1.25f, Ship.GetComponent<PlayerController>()._speedMultiplier);
        Assert.True(GameObject.Find("UI_NowSpeed").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Speed1"));
        Assert.True(GameObject.Find("SpeedWing").activeSelf);
        Run.More("wait 30");
        // GameObject.Find also returns null for inactive objects, so this holds whether SpeedWing
        // was disabled or destroyed.
        Assert.Null(GameObject.Find("SpeedWing"));
    }

    [Fact]
    public void ShotsFireOnlyAfterTheStartLeaveAndReturnToThePool()
    {
        // A Fire right after PLAY, while the start animation still runs, launches nothing.
        Run.Play(Room.Append("GamePlay/Fire").ToArray());
        Assert.Equal(0, Shots("PlayerShotPool"));
        // After 61 more frames the same input fires one shot and one muzzle flash.
        Run.More("wait 61", "GamePlay/Fire");
        Assert.Equal(1, Shots("PlayerShotPool"));
        Assert.Equal(1, Active("MazzleFlash"));
        // 45 frames later the shot and the flash are gone, back in the pool.
        Run.More("wait 45");
        Assert.Equal(0, Shots("PlayerShotPool") + Active("MazzleFlash"));
        // Under a Zako000, held auto fire: a shot each 3 frames; hits become hit effects, and nothing hits above the screen.
        Run.More("hold GamePlay/Move 1 0", "wait 45", "release GamePlay/Move", "hold GamePlay/AutoFire", "wait 30");
        // Thirty frames at one shot each 3 frames allow about 10 in flight; hits take some out
        // early, hence the range.
        Assert.InRange(Shots("PlayerShotPool"), 5, 11);
        Assert.True(Active("HitEffect(Clone)") > 0);
        // Only shots above y 14 are checked; each of them must have its collider disabled.
        Assert.All(Object.FindObjectsOfType<PLBulletDamage>().Where(b => b.transform.position.y > 14), b => Assert.False(b.GetComponent<Collider2D>().enabled));
        Run.More("release GamePlay/AutoFire", "wait 50");
        Assert.Equal(0, Shots("PlayerShotPool"));
    }

    [Fact]
    public void OptionDeploysFiresOnItsCooldownAndParks()
    {
        // 62 frames after PLAY, a flick of the right stick upward deploys the option.
        Run.Play(Room.Concat(new[] { "wait 62", "hold GamePlay/RightStickMove 0 1", "release GamePlay/RightStickMove" }).ToArray());
        var op = GameObject.Find("OptionA").GetComponent<Animator>();
        Assert.False(GameManager.instance._optionMoveLock);
        Assert.True(op.GetBool("_opPosFront"));
        Run.More("hold GamePlay/AutoFire", "wait 11");
        // Eleven frames of auto fire put 3 option shots in flight and use up more than half of the
        // energy gauge.
        Assert.Equal(3, Shots("OptionShotPool"));
        Assert.True(GameManager.instance._energyGauge < 0.5f);
        // OpDirectL parks the option: the move lock is back on and the front flag is cleared.
        Run.More("release GamePlay/AutoFire", "GamePlay/OpDirectL");
        Assert.True(GameManager.instance._optionMoveLock);
        Assert.False(op.GetBool("_opPosFront"));
    }
}
