/*
 * Four xUnit facts each start the scene as a returning player at a set level and press Play
 * through Commands.Call. They then drive the game by direct GameCore calls, by fields set with
 * Wire.Set, or by pointer drags. Results come from GameData, from the console text printed since
 * the start, and from Commands.Screen. Play.Until runs frames of game time until a condition holds
 * or its limit passes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The four mends of issue 4, each seen through the example's scene.
/// </summary>
public class MendTests
{
    /// <summary>
    /// Looked up on every access rather than stored, since each fact builds the scene again.
    /// </summary>
    private static GameCore Core
    {
        get { return Object.FindObjectOfType<GameCore>(); }
    }

    [Fact]
    public void ZoneEndSinksTheShipsLeftAfloatAndRaisesTheNextZone()
    {
        GameData data = Play.Returning(4);
        Commands.Call("GameInput.PlayButtonPressed", null);
        Assert.True(Play.Until(() => data.TargetsReadyToShot, 5f));
        Level level = data.CurrentLevel;
        Target[] ships = level.CurrentPlayZone.Targets.ToArray();
        Vector3 at = data.Boy.transform.position;

        // Calls NotPerfectHit once per ball the zone needs, e.g. three calls when
        // CurrentZoneNeedBalls is 3; the ships must outlast all of them and sink only after
        // LastBallHitted.
        for (int need = level.CurrentZoneNeedBalls; need > 0; need--)
        {
            Core.NotPerfectHit(at);
        }
        Assert.True(ships.All(ship => ship != null));
        Core.LastBallHitted();

        Assert.True(Play.Until(() => level.GetCurrentStage() == 1, 5f));
        Assert.True(ships.All(ship => ship == null));
    }

    [Fact]
    public void PickupsAppearAtLevelSixOnPlayNextZoneAndReviveAndTouchingOneGivesTheBigBat()
    {
        GameData data = Play.Returning(6);
        Wire.Set(data, "rewardedTimer", 0f);
        // With spawnChance at 1, a pickup must exist straight after the press, before any frame
        // runs.
        Wire.Set(data.PowerUpsManager, "spawnChance", 1f);
        Commands.Call("GameInput.PlayButtonPressed", null);
        PowerUpBehavior pickup = Object.FindObjectOfType<PowerUpBehavior>();
        Assert.NotNull(pickup);

        // The drag goes 160 px from x 540 towards the pickup's side: to 700 when the pickup is
        // right of the boy, else to 380.
        float side = pickup.transform.position.x > data.Boy.transform.position.x ? 1f : -1f;
        Commands.Pointer(true, 540f, 500f);
        Commands.Wait(Commands.FrameSeconds);
        Commands.Pointer(true, 540f + side * 160f, 500f);
        Assert.True(Play.Until(() => pickup == null, 5f));
        Commands.Pointer(false, 540f, 500f);
        Assert.Equal("bigbat", data.PowerUpName);
        Assert.Contains("sound: powerUp", Play.Printed.ToString());

        Assert.True(Play.Swing(() => data.Boy.transform.position.z >= Scene.ZoneSpacing, 60f));
        Assert.Equal(2, data.PowerUpSpawned);

        Assert.True(Play.Until(() => Commands.Screen().Contains("[ContinueTab]"), 60f));
        int spawned = data.PowerUpSpawned;
        Commands.Call("GameCore.OpenAdContinue", null);
        Assert.Equal(spawned + 1, data.PowerUpSpawned);
    }

    [Fact]
    public void PerfectHitsPastTheFourthKeepShowingWords()
    {
        GameData data = Play.Returning(4);
        Commands.Call("GameInput.PlayButtonPressed", null);
        Commands.Wait(1f);

        // The first PerfectHit must leave Perfect at 2, and each later one raises it by one, up to
        // 9.
        for (int streak = 2; streak <= 9; streak++)
        {
            Core.PerfectHit(data.Boy.transform.position);
            Assert.Equal(streak, data.Perfect);
            Assert.Matches(@"FloatingPerfect\(Clone\): \S", Commands.Screen());
            // Only the text after the last "wordword" is checked: one word, then " x", the streak
            // count and a newline.
            Assert.Matches(@"^\S+ x" + streak + "\n", Play.Printed.ToString().Split("wordword").Last());
        }
    }

    [Fact]
    public void EasyLevelFiveFiresAtItsOwnRate()
    {
        Play.Returning(5);
        Commands.Call("GameInput.PlayButtonPressed", null);
        Assert.True(Play.Until(() => Play.Count("sound: targetAttack") == 1, 6f));

        // The second attack sound must follow the first within 1.7 s of game time.
        Assert.True(Play.Until(() => Play.Count("sound: targetAttack") == 2, 1.7f));
    }
}
