/*
 * Tests the systems around the rounds: burst fire, pickups and power-ups, coins, stored settings,
 * ad results with and without the phone bridge, the exit key, custom events, the debug console,
 * external links, the event bus and the bridge's own calls. Without the phone, events and ad
 * results are dispatched inside the game and read back as log lines or listener calls. With
 * android: true, outgoing calls appear in the log under the Phone prefix, and results come back
 * through the same ADManager handlers the phone would call. Spin supplies steady pointer input for
 * tests that need the boy to move or survive, and Count counts matches in the log or the screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemJobTests
{
    /// <summary>
    /// Prefix of every logged call to the phone bridge; tests append the expected call text to it.
    /// </summary>
    private const string Phone = "android: com.unity3d.player.UnityPlayer.currentActivity.";

    // A player's swipe that keeps the boy turning (and moving) one way; pressed again each second,
    // as a player's finger would be, so control comes back after a zone change.
    private static void Spin(float seconds, bool right, Func<bool> done)
    {
        for (float t = 0f; t < seconds && !done(); t += 1f)
        {
            Commands.Pointer(false, 540f, 600f);
            Commands.Wait(Commands.FrameSeconds);
            Commands.Pointer(true, 540f, 600f);
            Commands.Wait(Commands.FrameSeconds);
            // 700 and 380 lie 160 px to either side of the press at 540.
            Commands.Pointer(true, right ? 700f : 380f, 600f);
            Play.Until(done, 1f - 2f * Commands.FrameSeconds);
        }
    }

    /// <summary>
    /// Counts ordinal matches, searching again one character after each match's start, so
    /// overlapping ones count: "aaa" holds "aa" twice.
    /// </summary>
    private static int Count(string text, string part)
    {
        int count = 0;
        for (int i = text.IndexOf(part, StringComparison.Ordinal); i >= 0; i = text.IndexOf(part, i + 1, StringComparison.Ordinal))
        {
            count++;
        }
        return count;
    }

    private static Transform Bat()
    {
        // The bat is taken as the parent of the first PerfectPart found, so one boy is expected in
        // the scene.
        return UnityEngine.Object.FindObjectOfType<PerfectPart>().transform.parent;
    }

    [Fact]
    public void ShipFiresABurstOfBallsFromLevel15()
    {
        Play.Returning(15);
        Commands.Call("GameInput.PlayButtonPressed", null);
        Assert.True(Play.Until(() => UnityEngine.Object.FindObjectOfType<Ball>() != null, 10f));

        // Waiting 0.45 s after the first ball lets the rest of the burst leave; 3 to 5 balls
        // within 1 unit of each other in x came out together from one ship.
        Commands.Wait(0.45f);

        float[] xs = UnityEngine.Object.FindObjectsOfType<Ball>().Select(ball => ball.transform.position.x).ToArray();
        Assert.InRange(xs.Length, 3, 5);
        Assert.True(xs.Max() - xs.Min() < 1f);
    }

    [Fact]
    public void PickupGivesTheBigBatForTenSecondsOfPlay()
    {
        GameData data = Play.Returning(6);
        // God mode keeps the boy alive for the ten seconds; the pickup is in place 0.1 s after
        // play starts.
        Commands.Call("DebugConsole.Toggle_godMode", "true");
        Commands.Call("GameInput.PlayButtonPressed", null);
        Commands.Wait(0.1f);
        PowerUpBehavior pickup = UnityEngine.Object.FindObjectOfType<PowerUpBehavior>();
        Assert.NotNull(pickup);

        // Steers toward the pickup's side for up to 5 s until it is taken and destroyed, then
        // lifts the finger.
        Spin(5f, pickup.transform.position.x > data.Boy.transform.position.x, () => pickup == null);
        Commands.Pointer(false, 540f, 600f);

        Assert.True(pickup == null);
        // The trailing \n keeps the later "sound: powerUpOver" line from matching.
        Assert.Contains("sound: powerUp\n", Play.Printed.ToString());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Flash>());
        Assert.Equal(2f, Bat().localScale.x);
        // Only time with the boy playing is counted, so time between zones is left out; the
        // power-up must end after 10 ± 0.2 s of it, with a flash and the bat back at scale 1.
        float played = 0f;
        Assert.True(Play.Until(() =>
        {
            played += data.BoyIsPlaying ? Time.deltaTime : 0f;
            return Play.Printed.ToString().Contains("sound: powerUpOver");
        }, 60f));
        Assert.InRange(played, 9.8f, 10.2f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Flash>());
        Assert.Equal(1f, Bat().localScale.x);
    }

    [Fact]
    public void SuperSpinStopsTurningTheBoyWhenHeDies()
    {
        GameData data = Play.Returning(8);
        Commands.Call("GameInput.PlayButtonPressed", null);
        Commands.Wait(0.5f);
        // The super spin is started directly on the boy, then the run is ended by calling
        // GameOver.
        data.Boy.SuperSpinPowerUp();
        Commands.Wait(1f);

        UnityEngine.Object.FindObjectOfType<GameCore>().GameOver();
        // Game over ends the power-up exactly once, and afterwards the boy's rotation stays as it
        // was when he fell.
        Assert.Equal(1, Play.Count("sound: powerUpOver"));
        Quaternion fallen = data.Boy.transform.rotation;
        Commands.Wait(0.5f);

        Assert.Equal(fallen, data.Boy.transform.rotation);
    }

    [Fact]
    public void BoyPicksUpCoinsOnTheBridge()
    {
        GameData data = Play.Returning(1);
        Commands.Call("GameInput.PlayButtonPressed", null);
        // Spins right for up to 40 s until coins exist; three seconds later some are gone, with
        // the collect sound and a pickup particle parented to the boy.
        Spin(40f, true, () => UnityEngine.Object.FindObjectsOfType<CoinBehavior>().Length > 0);
        int coins = UnityEngine.Object.FindObjectsOfType<CoinBehavior>().Length;
        Assert.True(coins > 0);

        Commands.Wait(3f);

        Assert.True(UnityEngine.Object.FindObjectsOfType<CoinBehavior>().Length < coins);
        Assert.Contains("sound: coinCollect", Play.Printed.ToString());
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "CoinPickParticle(Clone)" && p.transform.parent == data.Boy.transform);
    }

    [Fact]
    public void SettingsTurnSoundAndVibrationOffAndKeepThem()
    {
        Play.Returning(2);
        Assert.DoesNotContain("[SettingsPanel]", Commands.Screen());
        Commands.Call("GameInput.SettingsButtonPressed", null);
        Assert.Contains("[SettingsPanel]", Commands.Screen());

        Commands.Call("GameInput.SoundButtonPressed", null);
        Commands.Call("GameInput.VibrationButtonPressed", null);
        Image icon = UnityEngine.Object.FindObjectOfType<SoundButton>().GetComponent<Image>();
        // Sound off shows the SoundOff sprite at half red.
        Assert.Equal("SoundOff", icon.sprite.name);
        Assert.Equal(0.5f, icon.color.r);
        Commands.Call("GameInput.SettingsButtonPressed", null);
        Assert.DoesNotContain("[SettingsPanel]", Commands.Screen());
        // Only log text written after this point is checked, so earlier sounds don't count; six
        // seconds of play must log none.
        int before = Play.Printed.ToString().Length;
        Commands.Call("GameInput.PlayButtonPressed", null);
        Commands.Wait(6f);
        Assert.DoesNotContain("sound:", Play.Printed.ToString().Substring(before));

        // A fresh start reads both settings as off. Turning sound back on restores full red, and
        // the button's own tap is the last line logged, so it is heard.
        GameData reloaded = Play.Start();
        Assert.False(reloaded.Sound);
        Assert.False(reloaded.Vibration);
        Commands.Call("GameInput.SettingsButtonPressed", null);
        icon = UnityEngine.Object.FindObjectOfType<SoundButton>().GetComponent<Image>();
        Assert.Equal("SoundOff", icon.sprite.name);
        Commands.Call("GameInput.SoundButtonPressed", null);
        Assert.Equal("SoundOn", icon.sprite.name);
        Assert.Equal(1f, icon.color.r);
        Assert.EndsWith("sound: tap\n", Play.Printed.ToString());
    }

    [Fact]
    public void AdResultsAreDispatchedAtOnceOffThePhone()
    {
        Play.Returning(2);
        string results = "";
        foreach (string name in new[] { "reward_ready_success", "reward_ready_fail", "reward_video_success", "reward_video_fail" })
        {
            string result = name;
            EventManager.GetInstance.AddEventListener(name, sender => results += result + ";");
        }

        // Without the phone, each ready check or open dispatches its result before the call
        // returns, in call order: success at first, fail once isAdReady and isAdOpen are given
        // "false". Nothing reaches the phone.
        Commands.Call("ADManager.IsAdReady", "reward");
        Commands.Call("ADManager.OpenAd", "reward");
        Commands.Call("ADManager.isAdReady", "false");
        Commands.Call("ADManager.isAdOpen", "false");
        Commands.Call("ADManager.IsAdReady", "reward");
        Commands.Call("ADManager.OpenAd", "reward");
        Commands.Call("ADManager.CloseAd", "reward");

        Assert.Equal("reward_ready_success;reward_video_success;reward_ready_fail;reward_video_fail;", results);
        Assert.Contains("ADManager:CloseAd->adName is reward", Play.Printed.ToString());
        Assert.DoesNotContain("android:", Play.Printed.ToString());
    }

    [Fact]
    public void AdResultsComeBackFromThePhoneOnAndroid()
    {
        // With android: true the game asks the phone about js_new as it starts. A failed ready
        // answer hides the pick button, but opening the ad still goes to the phone, and the level
        // only rises when the video success answer arrives.
        GameData data = Play.Returning(2, android: true);
        GameInput input = UnityEngine.Object.FindObjectOfType<GameInput>();
        Assert.Contains(Phone + "isAdReady(js_new)", Play.Printed.ToString());

        Commands.Call("ADManager.AdCheckCallBack", "js_new_ready_fail");
        Assert.False(input.PickButton.activeSelf);
        Commands.Call("GameInput.OpenAd", null);
        Assert.Contains(Phone + "openAd(js_new)", Play.Printed.ToString());
        Assert.Equal(2, data.Level);
        Commands.Call("ADManager.VideoCallBack", "js_new_video_success");
        Assert.Equal(3, data.Level);
        Commands.Call("ADManager.CloseAd", "js_new");
        Assert.Contains(Phone + "closeAd(js_new)", Play.Printed.ToString());
    }

    [Fact]
    public void EscapeOpensTheExitPanelAndItsAdOnce()
    {
        Play.Returning(2);

        // A second Escape opens no second panel and no second ad.
        Commands.Key(KeyCode.Escape);
        Commands.Key(KeyCode.Escape);

        Assert.Equal(1, Count(Commands.Screen(), "EXIT THE GAME?"));
        Assert.Equal(1, Count(Play.Printed.ToString(), "ADManager:OpenAd->adName is exit_game"));
    }

    [Fact]
    public void GameEventsGoThroughTalritixToThePhoneOnAndroid()
    {
        // Plays onboarding, then level 1 until its stage reaches 2, then level 2 with the finger
        // lifted so the boy dies, then presses unlock. The session rises by one per round, 2 then
        // 3.
        GameData data = Play.NewPlayer(android: true);
        Play.Swing(() => data.OnBoardingPassed, 60f);
        Commands.Call("GameInput.NextLevelButtonPressed", null);
        Play.Swing(() => data.CurrentLevel.GetCurrentStage() == 2, 90f);
        Commands.Call("GameInput.NextLevelButtonPressed", null);
        Commands.Pointer(false, 540f, 600f);
        Assert.True(Play.Until(() => !data.boyIsAlive, 60f));
        Commands.Call("GameInput.UnlockCharacterButtonPressed", null);

        string printed = Play.Printed.ToString();
        Assert.Contains("Talritix event: onboarding_start", printed);
        string[] events =
        {
            "onboarding_start, )", "onboarding_end, hits=4;", "round_start, level=1;session=2)", "round_end, level=1;session=2;",
            "round_start, level=2;session=3)", "round_fail, level=2;session=3;", "character_unlocked, id=0;", "character_unlocked, 2)"
        };
        // Each expected text only has to start a logged call's arguments; entries ending in ")"
        // must be the whole argument list.
        Assert.All(events, e => Assert.Contains(Phone + "TJCustomEvent(" + e, printed));
    }

    [Fact]
    public void DebugConsoleChangesTheGameAndRestartsTheLevelOnClose()
    {
        // The console opens with the current boy's name. After each setting is changed, the names,
        // speeds and camera values apply at once, the #FF0000 cover leaves green at 0, and turning
        // ads off hides the banner.
        GameData data = Play.Returning(2);
        Commands.Call("DebugConsole.OpenTab", null);
        string screen = Commands.Screen();
        Assert.Contains("[DebugScreen]", screen);
        Assert.Contains("BoyName: Tiger", screen);

        Commands.Call("DebugConsole.SetLevel", "12");
        Commands.Call("DebugConsole.NextBoySkin", null);
        Commands.Call("DebugConsole.NextBallSkin", null);
        Commands.Call("DebugConsole.NextEnvSkin", null);
        Commands.Call("DebugConsole.SetBallSpawnSpeed", "3");
        Commands.Call("DebugConsole.SetBallMoveSpeed", "2");
        Commands.Call("DebugConsole.SetCameraFov", "80");
        Commands.Call("DebugConsole.SetCameraRotation_x", "45");
        Commands.Call("DebugConsole.Toggle_coverBackground", "true");
        Commands.Call("DebugConsole.SetCoveredBackColor", "#FF0000");
        Commands.Call("DebugConsole.Toggle_showAds", "false");
        Commands.Call("DebugConsole.Toggle_voxelCharacters", "true");
        screen = Commands.Screen();
        Assert.Contains("BoyName: Viking", screen);
        Assert.Contains("BallName: TennisBall", screen);
        Assert.Contains("EnvironmentName: Ocean", screen);
        Assert.Contains("BallSpawnSpeed: 3", screen);
        Assert.Contains("BallMoveSpeed: 2", screen);
        Assert.Equal(80f, Camera.main.fieldOfView);
        Assert.Equal(45f, Camera.main.transform.eulerAngles.x, 3);
        Assert.Equal(0f, UnityEngine.Object.FindObjectOfType<SpriteRenderer>().color.g);
        Assert.Contains("voodoo: HideBanner()", Play.Printed.ToString());

        // Closing the console rebuilds at level 12 with the chosen boy and environment and the
        // held rate of 3, back on the main screen.
        Commands.Call("DebugConsole.CloseTab", null);
        screen = Commands.Screen();
        Assert.DoesNotContain("[DebugScreen]", screen);
        Assert.Contains("[MainTab]", screen);
        Assert.Equal(12, data.Level);
        Assert.Equal("Player_Viking_Rounded(Clone)", data.Boy.transform.parent.name);
        Assert.Equal("Level_Ocean(Clone)", data.CurrentLevel.name);
        Assert.Equal(3f, data.RateModifierCalculated);

        // With no UI the level bar is gone; resetting the data returns to level 1 and the
        // onboarding level.
        Commands.Call("DebugConsole.Toggle_noUI", "true");
        Assert.DoesNotContain("[LevelBar]", Commands.Screen());
        Commands.Call("DebugConsole.ResetData", null);
        Assert.Equal(1, data.Level);
        Assert.True(data.isOnBoardingLevel);
    }

    [Fact]
    public void LinksOpenTheRateAndFacebookPages()
    {
        Play.Returning(2);

        Commands.Call("RoutingUtils.RequestRate", null);
        Commands.Call("RoutingUtils.RequestFacebook", null);

        // The trailing \n checks that each logged URL ends exactly there.
        Assert.Contains("open url: " + TalritixAppConfig.RATE_URL + "\n", Play.Printed.ToString());
        Assert.Contains("open url: https://fb.me/malvogames\n", Play.Printed.ToString());
    }

    [Fact]
    public void EventBusRunsAListenerUntilItIsRemoved()
    {
        Play.Returning(2);
        int calls = 0;
        Event_CallBack listener = sender => calls++;

        // One dispatch while the listener is added and one after it is removed; only the first is
        // counted.
        EventManager.GetInstance.AddEventListener("reward_video_success", listener);
        Commands.Call("ADManager.VideoCallBack", "reward_video_success");
        EventManager.GetInstance.RemoveEventListener("reward_video_success", listener);
        Commands.Call("ADManager.VideoCallBack", "reward_video_success");

        Assert.Equal(1, calls);
    }

    [Fact]
    public void AndroidManagerCallsReachThePhoneAfterInit()
    {
        Play.Returning(2, android: true);
        // Start-up logs the bridge class lookup, and every call after it is logged with its
        // arguments joined by ", ". The values asserted below (0, false, null) are what the calls
        // return in this run.
        Assert.Contains("android: class com.unity3d.player.UnityPlayer\n", Play.Printed.ToString());

        AndroidManager.IsAdReady("gift");
        AndroidManager.OpenAd("gift");
        AndroidManager.CloseAd("gift");
        AndroidManager.UseCDKey("KEY1");
        Assert.Equal(0, AndroidManager.GetGiftCtrlFlagUse(4));
        Assert.False(AndroidManager.IsSupportExit());
        AndroidManager.OpenExitGame();
        AndroidManager.OrderPay(1);
        AndroidManager.OrderPay(2, "user");
        AndroidManager.OrderPay(3, 99, "user");
        Assert.False(AndroidManager.IsMoreGameBtn());
        AndroidManager.OpenMoreGame();
        AndroidManager.TJCustomEvent("tap");
        AndroidManager.TJCustomEvent("tap", "menu");
        AndroidManager.ShockPhone();
        AndroidManager.OnIconClicked(5);
        Assert.Null(AndroidManager.GetIconURL(5));
        Assert.Equal(0, AndroidManager.GetIconCount());
        AndroidManager.ApplicationExit();

        string[] calls =
        {
            "isAdReady(gift)", "openAd(gift)", "closeAd(gift)", "useCDKey(KEY1)", "getGiftCtrlFlagUse(4)", "isSupportExit()",
            "openExitGame()", "orderPay(1)", "orderPay(2, user)", "orderPay(3, 99, user)", "isMoreGameBtn()", "openMoreGame()",
            "TJCustomEvent(tap)", "TJCustomEvent(tap, menu)", "ShockPhone()", "OnIconClicked(5)", "GetIconURL(5)", "GetIconCount()",
            "ApplicationExit()"
        };
        string printed = Play.Printed.ToString();
        // Each entry must appear whole, after the prefix and before a line end.
        Assert.All(calls, call => Assert.Contains(Phone + call + "\n", printed));
    }
}
