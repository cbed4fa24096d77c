/*
 * Builds the UI canvas and every UI script under the scene root while that root is still inactive,
 * so each script's fields are set before it wakes. MakeUI gives each UI object a RectTransform.
 * MakePanel also records the object in the panels list, and MakeBar records its image in the bars
 * list. `show` reads both lists: it prints a visible panel as a bracketed name and a visible bar
 * as its fill. BuildCanvas creates each script's object with its tabs, texts and bars, adds the
 * script, and sets its private fields by name through Wire.Set. After the smaller builders have
 * run, it wires all of them into GameUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The UI canvas: GameUI and every UI script it holds, each with the tabs, texts, bars and prefabs
/// it switches or fills, plus the debug console.
/// </summary>
public static partial class Scene
{
    /// <summary>
    /// Make has already parented the object and reset its local position, rotation and scale; the
    /// added RectTransform is there for the UI scripts and fields that take a RectTransform.
    /// </summary>
    private static GameObject MakeUI(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    /// <summary>
    /// Used where a UI point must sit at a fixed offset in canvas units, such as the floating-score
    /// spots 300, 600 and 700 above their tab.
    /// </summary>
    private static GameObject MakeUI(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject go = MakeUI(name, parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    // A tab that a UI script shows and hides; `show` lists the visible ones by name.
    private static GameObject MakePanel(string name, GameObject parent, bool active)
    {
        // The active flag is set before the panel joins the list. An inactive panel is skipped by
        // `show` together with everything under it, because Walk stops at any object whose
        // activeSelf is false.
        GameObject go = MakeUI(name, parent);
        go.SetActive(active);
        panels.Add(go);
        return go;
    }

    private static Text MakeText(string name, GameObject parent, string text)
    {
        // An empty starting text prints nothing in `show`, since Walk needs a non-empty text; such
        // labels appear once a script fills them.
        Text label = MakeUI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image MakeImage(string name, GameObject parent)
    {
        return MakeUI(name, parent).AddComponent<Image>();
    }

    // A filled image whose fill `show` reports.
    private static Image MakeBar(string name, GameObject parent, float fill)
    {
        // The starting fill is what `show` prints until a script changes it, with two decimals: 0
        // prints as "0.00" and 1 as "1.00".
        Image image = MakeImage(name, parent);
        image.fillAmount = fill;
        bars.Add(image);
        return image;
    }

    private static void BuildCanvas(GameInput gameInput, GameObject camera)
    {
        // Canvas must be set first, because every later builder here parents its objects to it.
        Canvas = MakeUI("Canvas", Root);
        RectTransform canvasRect = Canvas.GetComponent<RectTransform>();
        // 1080 × 1920 matches the pixel space that Commands.Pointer takes.
        canvasRect.sizeDelta = new Vector2(1080f, 1920f);
        // GameUI is added now but only wired at the end of this method, once every UI script it
        // points to exists. The inactive root keeps it from waking before then.
        GameUI gameUI = Canvas.AddComponent<GameUI>();

        // Level bar: "L" and "L+1" with a stripe per zone and a point between zones; the easy
        // layout has two zones.
        GameObject progressObject = MakeUI("LevelProgressUI", Canvas);
        // The normal tab has three stripes and two points between them; the easy tab below has two
        // stripes and one point.
        GameObject levelBar = MakePanel("LevelBar", progressObject, false);
        Text currentLevel = MakeText("CurrentLevel", levelBar, "1");
        Image[] stripes = { MakeBar("Stripe1", levelBar, 0f), MakeBar("Stripe2", levelBar, 0f), MakeBar("Stripe3", levelBar, 0f) };
        Image[] points = { MakeBar("Point1", levelBar, 0f), MakeBar("Point2", levelBar, 0f) };
        Text nextLevel = MakeText("NextLevel", levelBar, "2");
        GameObject easyBar = MakePanel("LevelBarEasy", progressObject, false);
        // Both tabs name their labels CurrentLevel and NextLevel, so in `show` only the bracketed
        // panel name above tells the two apart.
        Text currentEasyLevel = MakeText("CurrentLevel", easyBar, "1");
        Image[] easyStripes = { MakeBar("Stripe1", easyBar, 0f), MakeBar("Stripe2", easyBar, 0f) };
        Image[] easyPoints = { MakeBar("Point1", easyBar, 0f) };
        Text nextEasyLevel = MakeText("NextLevel", easyBar, "2");
        LevelProgressUI levelProgressUI = progressObject.AddComponent<LevelProgressUI>();
        Wire.Set(levelProgressUI, "levelProgressTab", levelBar);
        Wire.Set(levelProgressUI, "currentLevelText", currentLevel);
        Wire.Set(levelProgressUI, "nextLevelText", nextLevel);
        Wire.Set(levelProgressUI, "progressStripes", stripes);
        Wire.Set(levelProgressUI, "progressPoints", points);
        Wire.Set(levelProgressUI, "levelProgressEasyTab", easyBar);
        Wire.Set(levelProgressUI, "currentEasyLevelText", currentEasyLevel);
        Wire.Set(levelProgressUI, "nextEasyLevelText", nextEasyLevel);
        Wire.Set(levelProgressUI, "progressEasyStripes", easyStripes);
        Wire.Set(levelProgressUI, "progressEasyPoints", easyPoints);

        GameObject onBoardingBarObject = MakeUI("OnBoardingBar", Canvas);
        GameObject onBoardingTab = MakePanel("OnBoardingBarTab", onBoardingBarObject, false);
        MakeText("Title", onBoardingTab, "TUTORIAL");
        Image onBoardingStripe = MakeBar("Progress", onBoardingTab, 0f);
        OnBoardingBar onBoardingBar = onBoardingBarObject.AddComponent<OnBoardingBar>();
        Wire.Set(onBoardingBar, "onBoardingBarTab", onBoardingTab);
        Wire.Set(onBoardingBar, "progressStripe", onBoardingStripe);

        GameObject onBoardingObject = MakeUI("OnBoardingUI", Canvas);
        GameObject swipeHint = MakePanel("SwipeHint", onBoardingObject, false);
        MakeText("Hint", swipeHint, "HOLD AND SWIPE TO SPIN THE BAT");
        // The touch trigger sits on the hint object itself, so it lives and dies with the hint's
        // visibility.
        swipeHint.AddComponent<OnBoardingTouchTrigger>();
        OnBoardingUI onBoardingUI = onBoardingObject.AddComponent<OnBoardingUI>();
        Wire.Set(onBoardingUI, "onBoarding", swipeHint);

        GameObject scoreObject = MakeUI("ScoreUI", Canvas);
        GameObject scoreTab = MakePanel("ScoreTab", scoreObject, false);
        GameObject scoreText = MakeUI("ScoreText", scoreTab);
        Text levelScore = MakeText("Score", scoreText, "");
        GameObject perfectText = MakeUI("PerfectText", scoreTab);
        Text perfectMod = MakeText("Streak", perfectText, "");
        GameObject newRecordText = MakeUI("NewRecordText", scoreTab);
        MakeText("Label", newRecordText, "NEW RECORD");
        Text newRecordScore = MakeText("Score", newRecordText, "");
        // Deactivated after its children exist, so the NEW RECORD label and score stay out of
        // `show` until ScoreUI turns the object on.
        newRecordText.SetActive(false);
        ScoreUI scoreUI = scoreObject.AddComponent<ScoreUI>();
        Wire.Set(scoreUI, "scoreTab", scoreTab);
        Wire.Set(scoreUI, "levelScore", levelScore);
        Wire.Set(scoreUI, "perfectMod", perfectMod);
        Wire.Set(scoreUI, "newRecordScore", newRecordScore);
        Wire.Set(scoreUI, "perfectText", perfectText);
        Wire.Set(scoreUI, "scoreText", scoreText);
        Wire.Set(scoreUI, "newRecordText", newRecordText);

        GameObject bestObject = MakeUI("BestScoreUI", Canvas);
        GameObject bestTab = MakePanel("BestScoreTab", bestObject, false);
        GameObject bestScoreObj = MakeUI("Best", bestTab);
        MakeText("Label", bestScoreObj, "BEST");
        Text bestScoreText = MakeText("Score", bestScoreObj, "");
        GameObject newBestObj = MakeUI("NewBest", bestTab);
        MakeText("Label", newBestObj, "NEW BEST!");
        // Same pattern as the score tab: the NEW BEST label is hidden inside an otherwise visible
        // tab.
        newBestObj.SetActive(false);
        BestScoreUI bestScoreUI = bestObject.AddComponent<BestScoreUI>();
        Wire.Set(bestScoreUI, "bestScoreTab", bestTab);
        Wire.Set(bestScoreUI, "bestScoreObj", bestScoreObj);
        Wire.Set(bestScoreUI, "newRecordObj", newBestObj);
        Wire.Set(bestScoreUI, "bestScoreText", bestScoreText);

        GameObject mainObject = MakeUI("MainUI", Canvas);
        GameObject mainTab = MakePanel("MainTab", mainObject, false);
        MakeText("PlayButton", mainTab, "TAP TO PLAY");
        GameObject noAdsButton = MakeUI("NoAdsButton", mainTab);
        MakeText("Label", noAdsButton, "NO ADS");
        MainUI mainUI = mainObject.AddComponent<MainUI>();
        Wire.Set(mainUI, "mainTab", mainTab);

        // NoAdsScreen has no script of its own; only GameUI switches it, through the field set
        // near the end of this method.
        GameObject noAdsScreen = MakePanel("NoAdsScreen", Canvas, false);
        MakeText("Title", noAdsScreen, "REMOVE ADS");

        GameObject passedObject = MakeUI("LevelPassedUI", Canvas);
        GameObject passedTab = MakePanel("LevelPassedTab", passedObject, false);
        MakeText("Title", passedTab, "LEVEL COMPLETE!");
        MakeText("NextButton", passedTab, "NEXT LEVEL");
        // The fireworks object is active, but it stays hidden while its tab is inactive.
        ParticleSystem fireworks = Particle("Fireworks", passedTab, true).GetComponent<ParticleSystem>();
        LevelPassedUI levelPassedUI = passedObject.AddComponent<LevelPassedUI>();
        Wire.Set(levelPassedUI, "levelPassedTab", passedTab);
        Wire.Set(levelPassedUI, "fireWorks", fireworks);

        GameObject gameOverObject = MakeUI("GameOverUI", Canvas);
        GameObject gameOverTab = MakePanel("GameOverTab", gameOverObject, false);
        MakeText("Title", gameOverTab, "GAME OVER");
        MakeText("RestartButton", gameOverTab, "RESTART");
        GameObject continueTab = MakePanel("ContinueTab", gameOverObject, false);
        MakeText("Title", continueTab, "CONTINUE?");
        GameObject continueButton = MakeUI("ContinueButton", continueTab);
        MakeText("Label", continueButton, "WATCH VIDEO TO REVIVE");
        GameObject skipButton = MakeUI("SkipButton", continueTab);
        MakeText("Label", skipButton, "NO THANKS");
        // The timer bar starts full, so `show` reports 1.00 when the continue tab first appears.
        Image continueTimer = MakeBar("Timer", continueTab, 1f);
        // The script lives on the tab itself, so in Unity terms it updates only while the tab is
        // shown.
        ContinueTabScript continueScript = continueTab.AddComponent<ContinueTabScript>();
        Wire.Set(continueScript, "continueTimer", 5f);
        Wire.Set(continueScript, "skipTimer", 2f);
        Wire.Set(continueScript, "scaleGainTimer", 0.3f);
        Wire.Set(continueScript, "continueButton", continueButton);
        Wire.Set(continueScript, "skipButton", skipButton);
        Wire.Set(continueScript, "continueTimerImage", continueTimer);
        GameOverUI gameOverUI = gameOverObject.AddComponent<GameOverUI>();
        Wire.Set(gameOverUI, "gameOverTab", gameOverTab);
        Wire.Set(gameOverUI, "continueTab", continueTab);

        GameObject flashObject = MakeUI("FlashUI", Canvas);
        GameObject flash = MakeUI("Flash", flashObject);
        // The flash image and its script share one object, which starts inactive. FlashUI holds
        // that object and switches it on; the colours go from opaque white to fully transparent
        // white.
        Image flashImage = flash.AddComponent<Image>();
        Flash flashScript = flash.AddComponent<Flash>();
        Wire.Set(flashScript, "flash", flashImage);
        Wire.Set(flashScript, "startColor", new Color(1f, 1f, 1f, 1f));
        Wire.Set(flashScript, "finishColor", new Color(1f, 1f, 1f, 0f));
        flash.SetActive(false);
        FlashUI flashUI = flashObject.AddComponent<FlashUI>();
        Wire.Set(flashUI, "flash", flash);

        // These builders parent to Canvas and append to the same panels and bars lists, so they
        // must run after Canvas is set.
        PerfectScoringUI perfectScoringUI = BuildPerfectScoring(canvasRect);
        SettingsUI settingsUI = BuildSettings();
        NextCharacterBarUI nextCharacterBarUI = BuildNextCharacterBar();

        GameObject unlockedObject = MakeUI("UnlockedCharacterScreenUI", Canvas);
        GameObject preUnlock = MakePanel("PreUnlockScreen", unlockedObject, false);
        MakeText("Title", preUnlock, "UNLOCKING A NEW CHARACTER...");
        GameObject unlocked = MakePanel("UnlockedScreen", unlockedObject, false);
        MakeText("Title", unlocked, "NEW CHARACTER!");
        GameObject pickButton = MakeUI("PickButton", unlocked);
        MakeText("Label", pickButton, "PICK IT (VIDEO)");
        // Hidden until the "js_new" ad reports ready.
        pickButton.SetActive(false);
        MakeText("NoThanksButton", unlocked, "NO, THANKS");
        // The spawn point is a world object, made with Make rather than MakeUI. It sits 6 units
        // ahead of the camera on its local z, so a character placed there moves with the camera.
        GameObject characterSpawnPoint = Make("CharacterSpawnPoint", camera, new Vector3(0f, 0f, 6f));
        UnlockedCharacterScreenUI unlockedUI = unlockedObject.AddComponent<UnlockedCharacterScreenUI>();
        Wire.Set(unlockedUI, "preUnlockCharacterScreenUI", preUnlock);
        Wire.Set(unlockedUI, "unlockedCharacterScteenUI", unlocked);
        Wire.Set(unlockedUI, "characterSpawnPoint", characterSpawnPoint.transform);

        // GameInput takes these two buttons through public fields rather than through Wire.Set.
        // Its checks on them work only because both objects exist by this point.
        gameInput.PickButton = pickButton;
        gameInput.GiveUpBtn = skipButton;

        // Every UI script is built by now, so GameUI gets its full set of references before the
        // root is activated.
        Wire.Set(gameUI, "levelProgressUI", levelProgressUI);
        Wire.Set(gameUI, "onBoardingBar", onBoardingBar);
        Wire.Set(gameUI, "scoreUI", scoreUI);
        Wire.Set(gameUI, "bestScoreUI", bestScoreUI);
        Wire.Set(gameUI, "levelPassedUI", levelPassedUI);
        Wire.Set(gameUI, "gameOverUI", gameOverUI);
        Wire.Set(gameUI, "mainUI", mainUI);
        Wire.Set(gameUI, "flashUI", flashUI);
        Wire.Set(gameUI, "onBoardingUI", onBoardingUI);
        Wire.Set(gameUI, "perfectScoringUI", perfectScoringUI);
        Wire.Set(gameUI, "settingsUI", settingsUI);
        Wire.Set(gameUI, "nextCharacterBarUI", nextCharacterBarUI);
        Wire.Set(gameUI, "unlockedCharacterScreenUI", unlockedUI);
        Wire.Set(gameUI, "noAdsScreen", noAdsScreen);
        Wire.Set(gameUI, "noAdsButtonMainScreen", noAdsButton);

        // The debug console comes last, so its panel and the two trackers are the last children of
        // the canvas in `show` order.
        BuildDebugConsole(canvasRect);
    }

    // Floating "+N" scores and perfect words (NICE, COOL, PERFECT, WOW) rise over the play view.
    private static PerfectScoringUI BuildPerfectScoring(RectTransform canvasRect)
    {
        // Both floating prefabs sit under the inactive Prefabs holder. Only FloatingScore gets its
        // text wired here; FloatingPerfect is left with its own defaults.
        GameObject scorePrefab = MakeUI("FloatingScore", Prefabs);
        Text scoreLabel = scorePrefab.AddComponent<Text>();
        FloatingScore floatingScore = scorePrefab.AddComponent<FloatingScore>();
        Wire.Set(floatingScore, "_text", scoreLabel);
        GameObject perfectPrefab = MakeUI("FloatingPerfect", Prefabs);
        perfectPrefab.AddComponent<Text>();
        perfectPrefab.AddComponent<FloatingPerfect>();

        GameObject go = MakeUI("PerfectScoringUI", Canvas);
        GameObject tab = MakePanel("PerfectTab", go, false);
        GameObject perfectParent = MakeUI("Perfects", tab);
        GameObject scoreParent = MakeUI("Scores", tab);
        // The three spots are local to the tab, so they move with it; the score's end point is 100
        // above the perfect word's end point.
        GameObject spawnSpot = MakeUI("PerfectSpawnSpot", tab, new Vector3(0f, 300f, 0f));
        GameObject finishSpot = MakeUI("PerfectFinishSpot", tab, new Vector3(0f, 600f, 0f));
        GameObject scoreFinish = MakeUI("ScoreFlowFinish", tab, new Vector3(0f, 700f, 0f));
        PerfectScoringUI ui = go.AddComponent<PerfectScoringUI>();
        Wire.Set(ui, "perfectTab", tab);
        Wire.Set(ui, "perfectPrefab", perfectPrefab);
        Wire.Set(ui, "scorePrefab", scorePrefab);
        Wire.Set(ui, "perfectParent", perfectParent.transform);
        Wire.Set(ui, "scoreParent", scoreParent.transform);
        Wire.Set(ui, "perfectSpawnSpot", spawnSpot.GetComponent<RectTransform>());
        Wire.Set(ui, "perfectFinishSpot", finishSpot.GetComponent<RectTransform>());
        Wire.Set(ui, "scoreFlowFinish", scoreFinish.GetComponent<RectTransform>());
        Wire.Set(ui, "perfectWords", new List<string> { "NICE", "COOL", "PERFECT", "WOW" });
        // The canvas RectTransform passed in from BuildCanvas; the character tracker gets the same
        // one.
        Wire.Set(ui, "_rectTransform", canvasRect);
        return ui;
    }

    // The settings button, and its panel with the sound and vibration buttons. The panel starts
    // open so the sound button reads the setting at once; the main screen closes it.
    private static SettingsUI BuildSettings()
    {
        GameObject go = MakeUI("SettingsUI", Canvas);
        GameObject mainTab = MakePanel("SettingsButton", go, false);
        // Together with DebugScreen, this is one of only two panels built active, so both are
        // listed by the first `show`.
        GameObject settingsTab = MakePanel("SettingsPanel", go, true);

        GameObject soundObject = MakeUI("SoundButton", settingsTab);
        // The sound button's image is on the button object itself. The two colours and the two
        // named sprites are the values SoundButton switches between.
        Image soundImage = soundObject.AddComponent<Image>();
        MakeText("Label", soundObject, "SOUND");
        SoundButton soundButton = soundObject.AddComponent<SoundButton>();
        Wire.Set(soundButton, "soundImage", soundImage);
        Wire.Set(soundButton, "soundOnColor", new Color(1f, 1f, 1f, 1f));
        Wire.Set(soundButton, "soundOffColor", new Color(0.5f, 0.5f, 0.5f, 1f));
        Wire.Set(soundButton, "soundOn", new Sprite("SoundOn"));
        Wire.Set(soundButton, "soundOff", new Sprite("SoundOff"));

        GameObject vibrationObject = MakeUI("VibrationButton", settingsTab);
        Image vibrationImage = vibrationObject.AddComponent<Image>();
        // Unlike the sound button, vibration has a second image (Icon) for its colour, wired apart
        // from the one holding the sprite.
        Image vibrationColor = MakeImage("Icon", vibrationObject);
        MakeText("Label", vibrationObject, "VIBRATION");
        VibrationButton vibrationButton = vibrationObject.AddComponent<VibrationButton>();
        Wire.Set(vibrationButton, "vibrationImage", vibrationImage);
        Wire.Set(vibrationButton, "vibrationImageColor", vibrationColor);
        Wire.Set(vibrationButton, "vibrationOnColor", new Color(1f, 1f, 1f, 1f));
        Wire.Set(vibrationButton, "vibrationOffColor", new Color(0.5f, 0.5f, 0.5f, 1f));
        Wire.Set(vibrationButton, "vibrationOn", new Sprite("VibrationOn"));
        Wire.Set(vibrationButton, "vibrationOff", new Sprite("VibrationOff"));

        SettingsUI settingsUI = go.AddComponent<SettingsUI>();
        Wire.Set(settingsUI, "mainSettingsTab", mainTab);
        Wire.Set(settingsUI, "settingsTab", settingsTab);
        Wire.Set(settingsUI, "soundButton", soundButton);
        Wire.Set(settingsUI, "vibrationButton", vibrationButton);
        return settingsUI;
    }

    // The wins-to-next-character bar: one row of points per gap between unlock levels (the gap
    // less one points), and "N win(s) to unlock" in two wordings.
    private static NextCharacterBarUI BuildNextCharacterBar()
    {
        GameObject go = MakeUI("NextCharacterBarUI", Canvas);
        GameObject tab = MakePanel("NextCharacterTab", go, false);
        NextCharacterNeedLevelBar[] rows = new NextCharacterNeedLevelBar[4];
        // Row i gets i + 1 points, so Points1 to Points4 hold one to four points, and each point
        // starts full at fill 1.
        for (int i = 0; i < rows.Length; i++)
        {
            GameObject rowObject = MakeUI("Points" + (i + 1), tab);
            Image[] points = new Image[i + 1];
            for (int j = 0; j < points.Length; j++)
            {
                points[j] = MakeBar("Point" + (j + 1), rowObject, 1f);
            }
            rows[i] = rowObject.AddComponent<NextCharacterNeedLevelBar>();
            Wire.Set(rows[i], "points", points);
            Wire.Set(rows[i], "pointDefaultColor", new Color(1f, 1f, 1f, 1f));
            Wire.Set(rows[i], "animateStartColor", new Color(1f, 0.9f, 0.3f, 1f));
            Wire.Set(rows[i], "animateSizeFinishColor", new Color(1f, 1f, 1f, 1f));
            Wire.Set(rows[i], "pointDefaultScale", new Vector3(1f, 1f, 1f));
        }
        // Both texts are named WinsLeft. The second one is wired twice: as the last entry of
        // needWin and alone as needWins.
        Text needWinOne = MakeText("WinsLeft", tab, "");
        GameObject inOneWin = MakeUI("InOneWin", tab);
        MakeText("Label", inOneWin, "WIN TO UNLOCK A NEW CHARACTER");
        Text needWinMany = MakeText("WinsLeft", tab, "");
        GameObject inManyWins = MakeUI("InManyWins", tab);
        MakeText("Label", inManyWins, "WINS TO UNLOCK A NEW CHARACTER");
        NextCharacterBarUI ui = go.AddComponent<NextCharacterBarUI>();
        Wire.Set(ui, "nextCharacterTab", tab);
        Wire.Set(ui, "pointsBars", rows);
        Wire.Set(ui, "needWin", new[] { needWinOne, needWinMany });
        Wire.Set(ui, "needWins", needWinMany);
        Wire.Set(ui, "newCharacterInXWins", new[] { inOneWin, inManyWins });
        // The tab starts inactive, so each time it is shown, BarArrivalAnimation's OnEnable waits
        // its length (0.5 seconds by default) and then calls BarArrived on this bar.
        tab.AddComponent<BarArrivalAnimation>().bar = ui;
        return ui;
    }

    // The debug console: its open button, its screen with the names and speed fields, the cover
    // background, and the two trackers.
    private static void BuildDebugConsole(RectTransform canvasRect)
    {
        GameObject go = MakeUI("DebugConsole", Canvas);
        GameObject openButton = MakeUI("DebugButton", go);
        // The debug screen starts open and is registered as a panel, so its name fields show once
        // DebugConsole fills them.
        GameObject screen = MakePanel("DebugScreen", go, true);
        GameObject content = MakeUI("Content", screen);
        Text boyName = MakeText("BoyName", content, "");
        Text ballName = MakeText("BallName", content, "");
        Text envName = MakeText("EnvironmentName", content, "");
        Text spawnSpeed = MakeText("BallSpawnSpeed", content, "");
        Text moveSpeed = MakeText("BallMoveSpeed", content, "");
        // The cover is a world object under the scene root, placed 60 units out on z and starting
        // inactive. `show` walks only the canvas, and it looks at other roots only for their
        // texts, so the cover never appears there.
        GameObject cover = Make("CoveredBackground", Root, new Vector3(0f, 0f, 60f));
        cover.AddComponent<SpriteRenderer>();
        cover.SetActive(false);

        GameObject characterTrackerObject = MakeUI("CharacterTracker", Canvas);
        GameObject trackPoint = MakeUI("TrackPoint", characterTrackerObject);
        DebugCharacterTracker characterTracker = characterTrackerObject.AddComponent<DebugCharacterTracker>();
        Wire.Set(characterTracker, "trackPoint", trackPoint);
        Wire.Set(characterTracker, "_rectTransform", canvasRect);
        // The finger tracker, unlike the character tracker, gets no canvas RectTransform, only its
        // point.
        GameObject fingerTrackerObject = MakeUI("FingerTracker", Canvas);
        GameObject fingerPoint = MakeUI("FingerPoint", fingerTrackerObject);
        DebugFingerTracker fingerTracker = fingerTrackerObject.AddComponent<DebugFingerTracker>();
        Wire.Set(fingerTracker, "fingerTrackPoint", fingerPoint);

        // The static name arrays are copied into new lists, so nothing the console does to its
        // lists reaches the arrays that Build also reads.
        List<string> boyNames = new List<string>(CharacterNames);
        List<string> ballNames = new List<string>(BallNames);
        List<string> envNames = new List<string>(EnvironmentNames);
        DebugConsole console = go.AddComponent<DebugConsole>();
        Wire.Set(console, "debugControlTab", openButton);
        Wire.Set(console, "debugControlScreen", screen);
        Wire.Set(console, "contentTab", content);
        Wire.Set(console, "coveredBackground", cover);
        Wire.Set(console, "boyName", boyName);
        Wire.Set(console, "ballName", ballName);
        Wire.Set(console, "envName", envName);
        Wire.Set(console, "ballSpawnSpeedModifierPlaceHolder", spawnSpeed);
        Wire.Set(console, "ballMoveSpeedModifierPlaceHolder", moveSpeed);
        Wire.Set(console, "boyNamesArray", boyNames);
        Wire.Set(console, "ballNamesArray", ballNames);
        Wire.Set(console, "envNamesArray", envNames);
        Wire.Set(console, "debugFingerTracker", fingerTracker);
        Wire.Set(console, "debugCharacterTracker", characterTracker);
    }
}
