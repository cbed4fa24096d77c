/*
 * Checks game rules one at a time. It covers the tables that choose environment, boy, ball, rate
 * and speed by level; zone quotas and how bat hits and bombs fill them; how saved data of each
 * version is read; the event bus's add, remove and dispatch; how the debug console treats text
 * that does not parse; and when the score panels show. Most tests start a returning player and
 * read GameData directly. A few call Level methods themselves once Playing has waited for ready
 * ships, and Panel cuts one panel out of the screen dump so it can be compared exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Clears every stored preference first, so nothing from an earlier test mixes with the record,
    /// then stores the record as JSON under the key the game reads and starts the game.
    /// </summary>
    private static GameData StartWith(UserData saved)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString(UserData.USER_DATA_KEY, JsonUtility.ToJson(saved));
        return Play.Start();
    }

    /// <summary>
    /// Returns only once the ships report ready, so callers can drive the level's methods with play
    /// under way.
    /// </summary>
    private static GameData Playing(int level)
    {
        GameData data = Play.Returning(level);
        Commands.Call("GameInput.PlayButtonPressed", null);
        Assert.True(Play.Until(() => data.TargetsReadyToShot, 5f));
        return data;
    }

    /// <summary>
    /// Each pass lasts about a second: release, press at x = 540 a frame later, drag 160 px right a
    /// frame after that, then wait out the rest, 1 - 2 frames, or until done. done is checked
    /// before every pass, so seconds = 40 allows at most 40.
    /// </summary>
    private static void Spin(float seconds, Func<bool> done)
    {
        for (float t = 0f; t < seconds && !done(); t += 1f)
        {
            Commands.Pointer(false, 540f, 600f);
            Commands.Wait(Commands.FrameSeconds);
            Commands.Pointer(true, 540f, 600f);
            Commands.Wait(Commands.FrameSeconds);
            Commands.Pointer(true, 700f, 600f);
            Play.Until(done, 1f - 2f * Commands.FrameSeconds);
        }
    }

    /// <summary>
    /// Returns the indented lines under a "[name]" header, joined with \n and keeping their
    /// two-space indent; "[BestScoreTab]\n  Label: BEST\n  Score: 120\n[X]" gives "  Label: BEST\n
    /// Score: 120". A missing header, or one with no indented lines, gives "".
    /// </summary>
    private static string Panel(string screen, string name)
    {
        IEnumerable<string> lines = screen.Split('\n').SkipWhile(line => line != "[" + name + "]");
        return string.Join("\n", lines.Skip(1).TakeWhile(line => line.StartsWith("  ")));
    }

    // ---- GameData: level, environment and skin tables ----

    [Theory]
    [InlineData(3, "EasyLevel_3(Clone)")]
    [InlineData(6, "Level_Lagoon(Clone)")]
    [InlineData(15, "Level_Ocean(Clone)")]
    [InlineData(46, "Level_Storm(Clone)")]
    public void LevelPicksItsEnvironment(int level, string environment)
    {
        // The level object carries its prefab clone's name; level 3 gets its own easy level, while
        // 6, 15 and 46 get main environments.
        GameData data = Play.Returning(level);

        Assert.Equal(environment, data.CurrentLevel.name);
    }

    [Fact]
    public void FrozenEnvironmentTakesAMainLevelOnAnEasyLevel()
    {
        GameData data = Play.Returning(3);

        // Picking the next environment in the console holds it: after closing, easy level 3 is
        // built from the Lagoon main level instead of its own.
        Commands.Call("DebugConsole.NextEnvSkin", null);
        Commands.Call("DebugConsole.CloseTab", null);

        Assert.Equal("Level_Lagoon(Clone)", data.CurrentLevel.name);
    }

    [Theory]
    [InlineData(6, "Player_Ninja(Clone)", "Cannonball")]
    [InlineData(30, "Player_King(Clone)", "Baseball")]
    [InlineData(41, "Player_Ninja(Clone)", "Baseball")]
    public void LevelPicksTheBoyAndHisBall(int level, string boy, string ball)
    {
        // The boy is identified by his parent object; levels 6 and 41 give the same boy with
        // different balls, so boy and ball are chosen separately.
        GameData data = Play.Returning(level);

        Assert.Equal(boy, data.Boy.transform.parent.name);
        Assert.Equal(ball, data.BallPrefab.name);
    }

    // ---- GameData: rate and speed tables ----

    [Theory]
    [InlineData(3, 1f, 1f)]
    [InlineData(10, 1.25f, 1.25f)]
    [InlineData(30, 2.1f, 1.5f)]
    [InlineData(60, 2.5f, 1.5f)]
    public void HardnessRisesWithTheLevelUpToItsCaps(int level, float rate, float speed)
    {
        // Rate keeps rising after speed stops: at level 30 speed is already at 1.5 while rate is
        // 2.1, reaching 2.5 at 60. Both compare to 3 decimals.
        GameData data = Play.Returning(level);

        Assert.Equal(rate, data.RateModifierCalculated, 3);
        Assert.Equal(speed, data.SpeedModifierCalculated, 3);
    }

    [Fact]
    public void FrozenRateAndSpeedIgnoreTheLevelUntilDataIsReset()
    {
        GameData data = Play.Returning(10);

        // Setting the speeds in the console holds both values, so moving to level 60, whose table
        // gives 2.5 and 1.5, leaves 3 and 2; resetting the data frees them and they drop back to 1
        // and 1.
        Commands.Call("DebugConsole.SetBallSpawnSpeed", "3");
        Commands.Call("DebugConsole.SetBallMoveSpeed", "2");
        Commands.Call("DebugConsole.SetLevel", "60");
        Assert.Equal(3f, data.RateModifierCalculated);
        Assert.Equal(2f, data.SpeedModifierCalculated);

        Commands.Call("DebugConsole.ResetData", null);
        Assert.Equal(1f, data.RateModifierCalculated);
        Assert.Equal(1f, data.SpeedModifierCalculated);
    }

    [Fact]
    public void EasyLevelOneFiresAtItsSlowerSpeed()
    {
        // God mode keeps the boy alive for all nine shots. Each shot is stamped with Time.time
        // when the spawn counter is seen to rise, so a stamp can trail its spawn by one poll.
        GameData data = Play.Returning(1);
        Commands.Call("DebugConsole.Toggle_godMode", "true");
        Commands.Call("GameInput.PlayButtonPressed", null);
        List<float> shots = new List<float>();
        int spawned = 0;

        Play.Until(() =>
        {
            if (data.BallsSpawned > spawned)
            {
                spawned = data.BallsSpawned;
                shots.Add(Time.time);
            }
            return shots.Count == 9;
        }, 40f);

        Assert.Equal(9, shots.Count);
        // Zip pairs each stamp with the one before it, so stamps 0, 1.4 and 2.8 give gaps 1.4 and
        // 1.4; each of the 8 gaps must be at least 0.8 / 0.6 ≈ 1.33 s.
        Assert.All(shots.Skip(1).Zip(shots, (later, earlier) => later - earlier), gap => Assert.True(gap >= 0.8f / 0.6f, "gap " + gap));
    }

    // ---- Level: quotas and zone passing ----

    [Fact]
    public void ZoneQuotaScalesWithTheRateOnlyOutsideEasyLevels()
    {
        GameData data = Play.Returning(2);
        // With rate held at 3, easy level 3 keeps a quota of 3 while main level 6 needs 9, which
        // is 3 × 3.
        Commands.Call("DebugConsole.SetBallSpawnSpeed", "3");

        Commands.Call("DebugConsole.SetLevel", "3");
        Assert.Equal(3, data.CurrentLevel.CurrentZoneNeedBalls);
        Commands.Call("DebugConsole.SetLevel", "6");
        Assert.Equal(9, data.CurrentLevel.CurrentZoneNeedBalls);
    }

    [Fact]
    public void ZonePassesWhenHitsReachTheQuota()
    {
        // Level 3's first zone needs 3: two bat hits leave the boy playing, and the third ends
        // play and stands the ships down.
        GameData data = Playing(3);

        data.CurrentLevel.BallHitted();
        data.CurrentLevel.BallHitted();
        Assert.True(data.BoyIsPlaying);
        data.CurrentLevel.BallHitted();

        Assert.False(data.BoyIsPlaying);
        Assert.False(data.TargetsReadyToShot);
    }

    [Fact]
    public void BombedShipsCountTowardsTheQuota()
    {
        // An explosion counted as 1 fills the quota like a hit: 1 hit plus 1 + 1 also makes 3.
        GameData data = Playing(3);

        data.CurrentLevel.BallHitted();
        data.CurrentLevel.BombExploaded(1);
        Assert.True(data.BoyIsPlaying);
        data.CurrentLevel.BombExploaded(1);

        Assert.False(data.BoyIsPlaying);
    }

    [Fact]
    public void SecondZoneIsTheFinalOneOfATwoZoneLevel()
    {
        // Level 1 has two zones: the first is not final, and the second, reached at stage 1, is.
        GameData data = Play.Returning(1);
        Commands.Call("GameInput.PlayButtonPressed", null);
        Assert.False(data.CurrentLevel.isFinalZone);

        Spin(40f, () => data.CurrentLevel.GetCurrentStage() == 1);

        Assert.Equal(1, data.CurrentLevel.GetCurrentStage());
        Assert.True(data.CurrentLevel.isFinalZone);
    }

    // ---- PlayZone: hits shared among the ships ----

    [Theory]
    [InlineData(1, new[] { 3 })]
    [InlineData(20, new[] { 2, 3 })]
    public void ZoneQuotaIsSharedWithTheRemainderOnTheLastShip(int level, int[] hits)
    {
        // Each ship needs its share of the zone quota and the last takes the remainder. Level 20's
        // two ships need 2 and 3, i.e. 5 split as 2 + 2 with the 1 left over on the last; level
        // 1's only ship needs all 3.
        GameData data = Playing(level);

        Assert.Equal(hits, data.CurrentLevel.CurrentPlayZone.Targets.Select(ship => ship.NeedHitsToDie));
    }

    // ---- Talritix: saved data versions ----

    [Theory]
    [InlineData(0, true, true, false)]
    [InlineData(1, false, true, false)]
    [InlineData(2, false, false, false)]
    [InlineData(3, false, false, true)]
    public void OlderSavesKeepTheNewerSettingsAtTheirDefaults(int version, bool sound, bool vibration, bool onboardingPassed)
    {
        // The record holds non-default values for every setting. Level, session and best score are
        // read at every version; sound from version 1, vibration from 2 and onboarding only at 3,
        // and before that they stay at true, true and false.
        UserData saved = new UserData { level = 4, session = 7, bestScore = 50, sound = false, vibration = false, onBoardingPassed = true, dataVersion = version };

        GameData data = StartWith(saved);

        Assert.Equal(4, data.Level);
        Assert.Equal(7, data.Session);
        Assert.Equal(50, data.BestScore);
        Assert.Equal(sound, data.Sound);
        Assert.Equal(vibration, data.Vibration);
        Assert.Equal(onboardingPassed, data.OnBoardingPassed);
    }

    // ---- EventManager ----

    [Fact]
    public void ListenerAddedTwiceRunsTwice()
    {
        // A repeated listener is not dropped: the same delegate added twice runs twice on one
        // dispatch.
        Play.Returning(2);
        int calls = 0;
        Event_CallBack listener = sender => calls++;

        EventManager.GetInstance.AddEventListener("gift_video_success", listener);
        EventManager.GetInstance.AddEventListener("gift_video_success", listener);
        ADManager.Instance.VideoCallBack("gift_video_success");

        Assert.Equal(2, calls);
    }

    [Fact]
    public void RemovingOneOfTwoListenersKeepsTheOther()
    {
        // Removal matches the delegate instance, so the second, anonymous listener stays.
        Play.Returning(2);
        string calls = "";

        Event_CallBack first = sender => calls += "first;";
        EventManager.GetInstance.AddEventListener("gift_video_success", first);
        EventManager.GetInstance.AddEventListener("gift_video_success", sender => calls += "second;");
        EventManager.GetInstance.RemoveEventListener("gift_video_success", first);
        ADManager.Instance.VideoCallBack("gift_video_success");

        Assert.Equal("second;", calls);
    }

    [Fact]
    public void RemovingTheLastListenerLeavesTheEventSilent()
    {
        // Removing the only listener makes the first dispatch call nothing; adding it back makes
        // the second dispatch the one counted call.
        Play.Returning(2);
        int calls = 0;
        Event_CallBack listener = sender => calls++;

        EventManager.GetInstance.AddEventListener("gift_video_success", listener);
        EventManager.GetInstance.RemoveEventListener("gift_video_success", listener);
        ADManager.Instance.VideoCallBack("gift_video_success");
        EventManager.GetInstance.AddEventListener("gift_video_success", listener);
        ADManager.Instance.VideoCallBack("gift_video_success");

        Assert.Equal(1, calls);
    }

    [Fact]
    public void RemoveAndDispatchWithNoListenersAreHarmless()
    {
        // Removing a delegate that was never added and dispatching to no listeners both pass
        // without throwing, and the handler still logs.
        Play.Returning(2);

        EventManager.GetInstance.RemoveEventListener("gift_video_success", sender => { });
        ADManager.Instance.VideoCallBack("gift_video_success");

        Assert.Contains("ADManager:VideoCallBack->gift_video_success", Play.Printed.ToString());
    }

    // ---- DebugConsole: text that does not parse ----

    [Fact]
    public void DebugLevelWithBadTextKeepsTheLevel()
    {
        // Text that does not parse leaves level 12 and its environment unchanged, yet the call
        // still returns the game from play to the main screen.
        GameData data = Play.Returning(12);
        Commands.Call("GameInput.PlayButtonPressed", null);

        Commands.Call("DebugConsole.SetLevel", "twelve");

        Assert.Equal(12, data.Level);
        Assert.Equal("Level_Storm(Clone)", data.CurrentLevel.name);
        Assert.Contains("[MainTab]", Commands.Screen());
    }

    [Fact]
    public void DebugSpeedsWithBadTextFreezeTheCalculatedOnes()
    {
        // Unparsable text for either speed still holds both at their level 10 values of 1.25, so
        // the move to level 60 does not change them.
        GameData data = Play.Returning(10);
        Commands.Call("DebugConsole.OpenTab", null);

        Commands.Call("DebugConsole.SetBallSpawnSpeed", "fast");
        Commands.Call("DebugConsole.SetBallMoveSpeed", "");
        Commands.Call("DebugConsole.SetLevel", "60");

        Assert.Contains("BallSpawnSpeed: 1.25", Commands.Screen());
        Assert.Contains("BallMoveSpeed: 1.25", Commands.Screen());
        Assert.Equal(1.25f, data.RateModifierCalculated);
    }

    [Fact]
    public void DebugCameraRotationWithBadTextKeepsTheOldAngle()
    {
        Play.Returning(2);

        // y takes 30; the unparsable x and the empty z keep the angles the camera already had, 32
        // and 0.
        Commands.Call("DebugConsole.SetCameraRotation_y", "30");
        Commands.Call("DebugConsole.SetCameraRotation_x", "steep");
        Commands.Call("DebugConsole.SetCameraRotation_z", "");

        Vector3 angles = Camera.main.transform.eulerAngles;
        Assert.Equal(32f, angles.x, 3);
        Assert.Equal(30f, angles.y, 3);
        Assert.Equal(0f, angles.z, 3);
    }

    // ---- ScoreUI and BestScoreUI ----

    [Fact]
    public void ScoreAndStreakShowOnlyAboveTheirStart()
    {
        GameData data = Play.Returning(1);
        Commands.Call("GameInput.PlayButtonPressed", null);
        // Before any hit the score panel lists nothing; after a second perfect in a row it shows
        // the score and a streak above 1.
        Assert.Equal("", Panel(Commands.Screen(), "ScoreTab"));

        Spin(30f, () => data.Perfect > 1);

        string score = Panel(Commands.Screen(), "ScoreTab");
        Assert.Contains("Score: " + data.Score, score);
        Assert.Contains("Streak: x" + data.Perfect, score);
    }

    [Theory]
    [InlineData(0, "")]
    [InlineData(120, "  Label: BEST\n  Score: 120")]
    public void BestScoreShowsOnlyAboveZero(int best, string shown)
    {
        StartWith(new UserData { level = 2, bestScore = best, onBoardingPassed = true, dataVersion = 3 });

        // Panel gives "" whether the header is missing or empty, so the row for 0 only proves
        // nothing is listed under it; at 120 exactly the label and the score are listed.
        Assert.Equal(shown, Panel(Commands.Screen(), "BestScoreTab"));
    }
}
