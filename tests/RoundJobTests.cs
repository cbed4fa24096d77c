/*
 * Plays whole rounds from the outside and checks what a player would see and hear. Each test sets
 * up a player through Play, either Returning with a saved level or NewPlayer. It then acts through
 * Commands with named handler calls, pointer presses and waits. Afterwards it reads three things
 * back: the GameData it was given, the text dump from Commands.Screen, and the running log in
 * Play.Printed, whose lines such as "sound: ..." and "round_start level=...;" are searched or
 * counted. Play.Swing and Play.Until take a condition and a time limit and return whether it came
 * true; their results are asserted, so a timeout fails the test. Play.Start builds the game again
 * from what was saved, which is how persistence is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1 to 11 of jobs.md, each from its start, played through the example's scene.
/// </summary>
public class RoundJobTests
{
    /// <summary>
    /// Read fresh on every access, so each use sees the screen at that moment; tests that make
    /// several checks against one moment copy it into a local first.
    /// </summary>
    private static string Screen
    {
        get { return Commands.Screen(); }
    }

    /// <summary>
    /// Calls the play button's handler by name; callers are on the main screen when they use it.
    /// </summary>
    private static void PressPlay()
    {
        Commands.Call("GameInput.PlayButtonPressed", null);
    }

    [Fact]
    public void ReturningPlayerSeesTheMainScreenWithTheSavedLevel()
    {
        // The main screen shows the saved level and the one after it, 4 + 1 = 5, while the best
        // score and onboarding bar stay hidden for this player.
        Play.Returning(4);

        string screen = Screen;
        Assert.Contains("[MainTab]", screen);
        Assert.Contains("CurrentLevel: 4", screen);
        Assert.Contains("NextLevel: 5", screen);
        Assert.Contains("[SettingsButton]", screen);
        Assert.DoesNotContain("[BestScoreTab]", screen);
        Assert.DoesNotContain("[OnBoardingBarTab]", screen);
        // The banner ad is requested while the main screen is up, before any button is pressed.
        Assert.Contains("OpenAd->adName is banner", Play.Printed.ToString());
    }

    [Fact]
    public void FourBatHitsPassTheOnboardingAndNextLevelStartsLevelOne()
    {
        // A new player lands on the onboarding level: its bar shows instead of the main screen,
        // and a ball is already out.
        GameData data = Play.NewPlayer();
        Assert.Contains("[OnBoardingBarTab]", Screen);
        Assert.DoesNotContain("[MainTab]", Screen);
        Vector3 first = Object.FindObjectOfType<Ball>().transform.position;
        // The first ball starts between 2 and 3 units in front of the ship line.
        Assert.InRange(first.z, Scene.ShipDistance - 3f, Scene.ShipDistance - 2f);

        // On the onboarding level a hit scores just the streak value, unlike level 4 below where
        // it is four times the streak; one hit of four fills 0.25 of the bar.
        Assert.True(Play.Swing(() => data.Score > 0, 20f));
        Assert.Equal(data.Perfect, data.Score);
        Assert.Contains("Progress: 0.25", Screen);

        // By the time the passed panel shows, all four hits are in, so 4 / 4 = 1.00.
        Assert.True(Play.Swing(() => Screen.Contains("[LevelPassedTab]"), 60f));
        Assert.Contains("Progress: 1.00", Screen);

        // Leaving onboarding clears its flag and logs the start of level 1.
        Commands.Call("GameInput.NextLevelButtonPressed", null);
        Assert.False(data.isOnBoardingLevel);
        Assert.DoesNotContain("[OnBoardingBarTab]", Screen);
        Assert.Contains("round_start level=1;", Play.Printed.ToString());

        // Building again from the saved state shows the passed onboarding was stored: the game now
        // opens on the main screen.
        Play.Start();
        Assert.Contains("[MainTab]", Screen);
        Assert.True(Play.Data.OnBoardingPassed);
    }

    [Fact]
    public void PlayButtonBringsShipsThatFireAtTheBoy()
    {
        GameData data = Play.Returning(4);
        // Three idle seconds on the main screen bring no attack sound; ships only fire after play
        // is pressed.
        Commands.Wait(3f);
        Assert.Equal(0, Play.Count("sound: targetAttack"));

        PressPlay();
        Assert.DoesNotContain("[MainTab]", Screen);
        // Once the ships report ready, every ship of the current zone is active; the first ball
        // follows within 3 s with exactly one attack sound and is still within 4 units of the ship
        // line.
        Assert.True(Play.Until(() => data.TargetsReadyToShot, 5f));
        Assert.True(data.CurrentLevel.CurrentPlayZone.Targets.All(ship => ship.gameObject.activeInHierarchy));
        Assert.True(Play.Until(() => Object.FindObjectsOfType<Ball>().Length > 0, 3f));
        Assert.Equal(1, Play.Count("sound: targetAttack"));
        Assert.True(Object.FindObjectOfType<Ball>().transform.position.z > Scene.ShipDistance - 4f);
    }

    [Fact]
    public void DraggingSpinsAndMovesTheBoyAndABatHitScoresLevelTimesStreak()
    {
        GameData data = Play.Returning(4);
        PressPlay();
        Transform boy = data.Boy.transform;
        // Press at x = 540, then one frame later drag 160 px right and hold; half a second later
        // the boy has moved past x = 1 and turned.
        Commands.Pointer(true, 540f, 500f);
        Commands.Wait(Commands.FrameSeconds);
        Commands.Pointer(true, 700f, 500f);
        Commands.Wait(0.5f);
        Assert.True(boy.position.x > 1f);
        Assert.NotEqual(0f, boy.eulerAngles.y);

        // Held for 2 s more, the boy comes to rest: his x is exactly the same half a second later
        // and lies between 5 and the scene border.
        Commands.Wait(2f);
        float stopped = boy.position.x;
        Commands.Wait(0.5f);
        Assert.Equal(stopped, boy.position.x);
        Assert.InRange(stopped, 5f, Scene.BorderX);

        // At level 4 a hit scores level times streak, e.g. streak 1 gives 4; the floating text
        // shows the same gain and the first zone stripe reads a third.
        Assert.True(Play.Until(() => data.Score > 0, 20f));
        Assert.Equal(4 * data.Perfect, data.Score);
        string screen = Screen;
        Assert.Contains("FloatingScore(Clone): +" + data.Score, screen);
        Assert.Contains("Stripe1: 0.33", screen);
        // The hit sound is only required within 2 s of the score.
        Assert.True(Play.Until(() => Play.Count("sound: targetHit") > 0, 2f));
    }

    [Fact]
    public void PerfectHitRaisesTheStreakInSlowMotionUntilABallGetsPast()
    {
        GameData data = Play.Returning(4);
        PressPlay();

        // A second perfect hit in a row shows x2 and a floating perfect label and drops the time
        // scale below 0.1; the scale returns to 1 within 3 s.
        Assert.True(Play.Swing(() => data.Perfect > 1, 30f));
        string screen = Screen;
        Assert.Contains("Streak: x2", screen);
        Assert.Matches(@"FloatingPerfect\(Clone\): \S", screen);
        Assert.True(Time.timeScale < 0.1f);
        Assert.True(Play.Until(() => Time.timeScale == 1f, 3f));

        // When a ball gets past and costs a life, the streak goes back to 1 and its label
        // disappears.
        float lives = data.BoyCurrentLifes;
        Assert.True(Play.Until(() => data.BoyCurrentLifes < lives, 30f));
        Assert.Equal(1, data.Perfect);
        Assert.DoesNotContain("Streak: x", Screen);
    }

    /// <summary>
    /// Each row names the panel expected at zero lives and the one that must not appear; the first
    /// row zeroes rewardedTimer, and that is what brings up the continue offer.
    /// </summary>
    [Theory]
    [InlineData(true, "[ContinueTab]", "[GameOverTab]")]
    [InlineData(false, "[GameOverTab]", "[ContinueTab]")]
    public void BallsOnTheBoyTakeHisLivesThenAPanelShows(bool videoTimePlayed, string shown, string hidden)
    {
        GameData data = Play.Returning(4);
        if (videoTimePlayed)
        {
            Wire.Set(data, "rewardedTimer", 0f);
        }
        PressPlay();
        float z = data.Boy.transform.position.z;

        // The first ball to reach the boy takes exactly one of his 3 lives and plays the hurt
        // sound; within half a second he is pushed back more than 0.5 along z.
        Assert.True(Play.Until(() => data.BoyCurrentLifes < 3, 15f));
        Assert.Equal(2f, data.BoyCurrentLifes);
        Assert.Contains("sound: maleHurts", Play.Printed.ToString());
        Commands.Wait(0.5f);
        Assert.True(data.Boy.transform.position.z < z - 0.5f);

        // The panel appears only once the lives are at 0, and the failed round is logged with its
        // level.
        Assert.True(Play.Until(() => Screen.Contains(shown), 30f));
        Assert.Equal(0f, data.BoyCurrentLifes);
        Assert.DoesNotContain(hidden, Screen);
        Assert.Contains("round_fail level=4;", Play.Printed.ToString());
    }

    [Fact]
    public void ContinueRevivesOnceSkipShowsGameOverAndRestartReplaysFromZero()
    {
        GameData data = Play.Returning(4);
        // With rewardedTimer at 0 the continue offer appears when the lives run out.
        Wire.Set(data, "rewardedTimer", 0f);
        PressPlay();
        Assert.True(Play.Swing(() => data.Score > 0, 30f));

        Assert.True(Play.Until(() => Screen.Contains("[ContinueTab]"), 30f));
        // Skipping the offer goes straight to game over.
        Commands.Call("GameInput.SkipButton", null);
        Assert.Contains("[GameOverTab]", Screen);
        Assert.DoesNotContain("[ContinueTab]", Screen);

        // Restart zeroes the score and logs a second start of level 4, the first having come from
        // the play button; the ships fire again.
        Commands.Call("GameInput.RestartButtonPressed", null);
        Assert.Equal(0, data.Score);
        Assert.DoesNotContain("[GameOverTab]", Screen);
        Assert.Equal(2, Play.Count("round_start level=4;"));
        int shots = Play.Count("sound: targetAttack");
        Assert.True(Play.Until(() => Play.Count("sound: targetAttack") > shots, 10f));

        // After a restart the offer is made again; continuing through the ad handler restores all
        // 3 lives, brings back the score tab and the shots.
        Assert.True(Play.Until(() => Screen.Contains("[ContinueTab]"), 30f));
        Commands.Call("GameCore.OpenAdContinue", null);
        Assert.Equal(3f, data.BoyCurrentLifes);
        Assert.DoesNotContain("[ContinueTab]", Screen);
        Assert.Contains("[ScoreTab]", Screen);
        shots = Play.Count("sound: targetAttack");
        Assert.True(Play.Until(() => Play.Count("sound: targetAttack") > shots, 10f));

        // Dying again in the same run skips the offer and shows game over directly.
        Assert.True(Play.Until(() => Screen.Contains("[GameOverTab]"), 30f));
        Assert.DoesNotContain("[ContinueTab]", Screen);
    }

    [Fact]
    public void MeetingTheZoneQuotaMovesTheBoyOverTheBridgeToTheNextZone()
    {
        // The ships are copied out before the zone ends so that their destruction can be checked
        // afterwards.
        GameData data = Play.Returning(3);
        PressPlay();
        Level level = data.CurrentLevel;
        Target[] ships = level.CurrentPlayZone.Targets.ToArray();

        Assert.True(Play.Swing(() => Screen.Contains("Stripe1: 1.00"), 40f));
        int shots = Play.Count("sound: targetAttack");
        // A full first stripe moves the level to stage 1. The old ships are destroyed, which
        // Unity's == reports as null, and the first point marker is full.
        Assert.True(Play.Until(() => level.GetCurrentStage() == 1, 5f));
        Assert.True(ships.All(ship => ship == null));
        Assert.Contains("Point1: 1.00", Screen);
        Assert.Contains("sound: stageRaise", Play.Printed.ToString());

        // The boy crosses the bridge to the next zone's z. No ship fires during the walk, and the
        // new zone's ships start within 10 s.
        Assert.True(Play.Until(() => data.Boy.transform.position.z >= Scene.ZoneSpacing, 15f));
        Assert.Contains("sound: bridgeFall", Play.Printed.ToString());
        Assert.Contains("sound: footstep", Play.Printed.ToString());
        Assert.Equal(shots, Play.Count("sound: targetAttack"));
        Assert.True(Play.Until(() => Play.Count("sound: targetAttack") > shots, 10f));
    }

    [Fact]
    public void PassingALevelShowsTheRecordAndNextCharacterBarThenNextLevelIsSaved()
    {
        GameData data = Play.Returning(4);
        PressPlay();

        // Passing level 4 makes this round's score the best and shows the next-character bar; its
        // wins-left count appears only after a second.
        Assert.True(Play.Swing(() => Screen.Contains("[LevelPassedTab]"), 120f));
        string screen = Screen;
        Assert.Contains("NEW BEST!", screen);
        Assert.Contains("[NextCharacterTab]", screen);
        Assert.Contains("WINS TO UNLOCK A NEW CHARACTER", screen);
        Assert.Equal(data.Score, data.BestScore);
        Commands.Wait(1f);
        Assert.Contains("WinsLeft: 2", Screen);
        int score = data.Score;

        // Next level shows and starts level 5; building again from the saved state confirms that
        // level 5 and the best score were stored.
        Commands.Call("GameInput.NextLevelButtonPressed", null);
        Assert.Contains("CurrentLevel: 5", Screen);
        Assert.Contains("round_start level=5;", Play.Printed.ToString());

        Play.Start();
        Assert.Equal(5, Play.Data.Level);
        Assert.Equal(score, Play.Data.BestScore);
    }

    [Fact]
    public void PickingTheUnlockedCharacterByVideoStartsTheNextLevel()
    {
        // The js_new ready answer is what enables the video pick button on the unlocked screen.
        GameData data = Play.Returning(3, true);
        Commands.Call("ADManager.AdCheckCallBack", "js_new_ready_success");
        PressPlay();

        Assert.True(Play.Swing(() => Screen.Contains("[UnlockedScreen]"), 120f));
        Assert.Contains("PICK IT (VIDEO)", Screen);
        // Opening the ad only asks for the video: the level stays 3 until the success answer comes
        // back, which unlocks id 2 and starts level 4.
        Commands.Call("GameInput.OpenAd", null);
        Assert.Contains("currentActivity.openAd(js_new)", Play.Printed.ToString());
        Assert.Equal(3, data.Level);

        Commands.Call("ADManager.VideoCallBack", "js_new_video_success");
        Assert.Contains("character_unlocked id=2;name=Ninja;", Play.Printed.ToString());
        Assert.Equal(4, data.Level);
        Assert.DoesNotContain("[UnlockedScreen]", Screen);
        Assert.Contains("round_start level=4;", Play.Printed.ToString());
    }

    [Fact]
    public void BombOnTheBoyEndsTheRunAndABattedBombSinksItsShipWithABonus()
    {
        // First run: a bomb moved onto the boy ends the run within a second, counts one user hit
        // and logs the reason.
        GameData data = Play.Returning(5);
        PressPlay();
        FirstBomb().transform.position = data.Boy.transform.position;
        Assert.True(Play.Until(() => Screen.Contains("[GameOverTab]"), 1f));
        Assert.Equal(1, data.UserHitCount);
        Assert.Contains("reason=bomb;", Play.Printed.ToString());

        // Second run, from a fresh level 5: the bomb is moved onto the bat, found as the one part
        // tagged "Bit" under the boy's parent; Single fails unless exactly one exists.
        data = Play.Returning(5);
        PressPlay();
        Ball bomb = FirstBomb();
        Target[] ships = data.CurrentLevel.CurrentPlayZone.Targets.ToArray();
        int[] needs = ships.Select(ship => ship.NeedHitsToDie).ToArray();
        Transform bat = data.Boy.transform.parent.GetComponentsInChildren<Transform>().Single(part => part.gameObject.tag == "Bit");
        bomb.transform.position = bat.position;

        Assert.True(Play.Until(() => Play.Count("sound: bombExplosion") > 0, 5f));
        // The sunk ship is the one whose remaining hits fell to 0, and its bonus uses the hits it
        // needed before. With level 5, streak 1 and 3 hits needed: 5 * 1 * 3 * 2 = 30, so the
        // score is 5 for batting the bomb plus 30.
        int sunk = System.Array.FindIndex(ships, ship => ship.NeedHitsToDie == 0);
        int bonus = 5 * 1 * needs[sunk] * 2;
        Assert.Equal(5 + bonus, data.Score);
        Assert.Contains("FloatingScore(Clone): +" + bonus + "!", Screen);
        Assert.True(Play.Until(() => ships[sunk] == null, 3f));
    }

    /// <summary>
    /// Waits up to 10 s for a bomb to be in play and returns it; Single fails if two bombs are out
    /// at that moment.
    /// </summary>
    private static Ball FirstBomb()
    {
        Assert.True(Play.Until(() => Object.FindObjectsOfType<Ball>().Any(ball => ball.isBomb), 10f));
        return Object.FindObjectsOfType<Ball>().Single(ball => ball.isBomb);
    }
}
