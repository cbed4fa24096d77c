/*
 * Runs one round of a ball-hitting game in a single scene. Awake caches the data, camera, input
 * and UI components, and Start builds the level through InitScene. Hit, bomb, zone and death
 * callbacks then update the round state held in GameData and pass it on to the UI, audio, camera
 * and analytics. A round is torn down and rebuilt by calling ClearScene, InitScene and StartGame
 * in that order. A rewarded continue is wired through event listeners keyed by the ad name, and
 * the readiness answer they record decides in GameOver whether the continue screen or the
 * game-over screen appears.
 */
using UnityEngine;
using System.Collections;

public class GameCore : MonoBehaviour
{
    [SerializeField] int level = 50;

    GameData gameData;
    GameInput gameInput;
    GameCamera gameCamera;
    GameUI gameUI;

    Coroutine slowMotionBackToNormalCoroutine;


    /// <summary>
    /// Event names are built by appending a suffix to the only entry, so the listeners below
    /// subscribe to names like "level_continue_video_success".
    /// </summary>
    readonly string[] AdNames = { "level_continue"};
    /// <summary>
    /// Each video handler below detaches both listeners after one result, so handled requests leave
    /// no subscriptions behind before the next OpenAdContinue.
    /// </summary>
    public void initEventOpen()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", video_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", video_fail);
       
    }
    public void removeEventOpen()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", video_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", video_fail);

    }
   
    /// <summary>
    /// The ready listeners are attached before the query is sent, so the answer reaches
    /// check_success or check_fail, which store it in isRebirthAdReady.
    /// </summary>
    void IsAdready()
    {
        initEventReady();
        ADManager.Instance.IsAdReady(AdNames[0]);
        
    }
    /// <summary>
    /// Listeners go on before the ad opens, so its success or failure event is caught by
    /// video_success or video_fail.
    /// </summary>
    public void OpenAdContinue() {
        initEventOpen();
        ADManager.Instance.OpenAd(AdNames[0]);
        
    }

    public void initEventReady()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", check_fail);
       
    }
    public void removeEventReady()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", check_fail);
       
    }
    /// <summary>
    /// Holds the latest readiness answer and stays false until one arrives; GameOver offers the
    /// continue only while it is true.
    /// </summary>
    bool isRebirthAdReady = false;
    /// <summary>
    /// Both readiness handlers detach the pair after one answer, so each IsAdready call yields a
    /// single update of the flag.
    /// </summary>
    void check_success(object _data)
    {
        Debug.Log("check_success");
        isRebirthAdReady = true;
        removeEventReady();
    }
    void check_fail(object _data)
    {
        Debug.Log("check_fail");
        isRebirthAdReady = false;
        removeEventReady();
    }

    /// <summary>
    /// The revive runs before the listeners are detached; video_fail only detaches them and leaves
    /// the screen that GameOver showed.
    /// </summary>
    void video_success(object _data)
    {
        ShowRewardedVideoResurrect();
        removeEventOpen();
    }
    void video_fail(object _data)
    {
        removeEventOpen();
    }

    /// <summary>
    /// Readiness is queried on every enable as well as in Start, so isRebirthAdReady can be
    /// refreshed before a later death.
    /// </summary>
    void OnEnable()
    {
        IsAdready();
    }

    void Awake()
    {
        // Unity ignores targetFrameRate while vSync is active, so vSyncCount is set to 0 for the
        // 60 fps cap to apply.
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        // FindObjectOfType returns the first match in the scene; every later method depends on
        // these four references being found here.
        gameData = FindObjectOfType<GameData>();
        gameCamera = FindObjectOfType<GameCamera>();
        gameInput = FindObjectOfType<GameInput>();
        gameUI = FindObjectOfType<GameUI>();
        
    }
    void Start()
    {
        IsAdready();
        // The timer and cohort are set up before InitScene, because the level chosen and later
        // bridge behaviour read GameData state.
        gameData._Talritix.StartGameTimer();
        gameData.UpdateCohort();
        InitScene();

        gameUI.ShowMainScreen();

        VoodooSauce.SetInterstitialAdsDisplayConditions(30, 30, 3);
        VoodooSauce.ShowBanner(null);

    }
    
    public void InitScene()
    {
        // A player counts as onboarding only on level 1 (Level < 2) before onboarding has been
        // passed; for example, Level 1 with OnBoardingPassed false gives true.
        gameData.isOnBoardingLevel = gameData.Level < 2 && !gameData.OnBoardingPassed;

        // The debug flag forces the normal level, but isOnBoardingLevel keeps the value computed
        // above, and BallHit, LevelPassed and the analytics events read that value.
        if (!gameData.isOnBoardingLevel || gameData.DEBUG_noOnboarding)
        {
            gameUI.OnBoardingBar.DeactivateTab();
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
            {
                gameUI.LevelProgressUI.ActivateTab();
            }
            // The easy prefab or the regular prefab is instantiated as the current level,
            // depending on isEasyLevel.
            gameData.CurrentLevel = gameData.isEasyLevel ? Instantiate(gameData.CurrentEasyLevelPrefab).GetComponent<Level>() : Instantiate(gameData.CurrentLevelPrefab).GetComponent<Level>();
            
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
            {
                gameUI.LevelProgressUI.ResetProgress();
            }
            // Lives are refilled on every scene init, including the one that follows a death.
            gameData.BoyCurrentLifes = gameData.BoyBasicLifes;
            // The killed flag set by GameOver is cleared here, so the next init starts without it.
            if(gameData.boyWasKilled)
            {
                gameData.boyWasKilled = false;
                return;
            }

        }
        else
        {
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
            {
                gameUI.LevelProgressUI.DeactivateTab();
            }
            // Onboarding uses its own level prefab and starts play at once through PlayButton,
            // without waiting for the main-screen button.
            gameData.CurrentLevel = Instantiate(gameData.OnBoardingLevel).GetComponent<Level>();
            gameData.BoyCurrentLifes = gameData.BoyBasicLifes;
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
            {
                gameUI.OnBoardingBar.ActivateTab();
            }
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
            {
                gameUI.OnBoardingBar.UpdateProgress(0);
            }

            PlayButton();
        }
    }

    /// <summary>
    /// Stops spawning and camera follow before the level object is destroyed, so no spawner or
    /// camera work targets a level that is being removed.
    /// </summary>
    public void ClearScene()
    {
        if (gameData.Boy != null) 
        {
            gameData.Boy.DestroyClones();
        }

        ClearAnalytics();

        gameData.TargetsReadyToShot = false;
        gameData.BallSpawner.StopBallSpawning();
        gameData.BallSpawner.HardRemoveExistingBalls();
        gameUI.PerfectScoringUI.ClearScreen();
        gameCamera.StopMoveAfterBoy();

        // Destroy is deferred to the end of the frame, so balls outside the level hierarchy are
        // swept separately by DeleteAllBallsHard.
        Destroy(gameData.CurrentLevel.gameObject);
        DeleteAllBallsHard();

    }

    /// <summary>
    /// Resets the per-round counters that the round-end and fail events report.
    /// </summary>
    void ClearAnalytics()
    {
        gameData.PerfectHitCount = 0;
        gameData.HitCount = 0;
        gameData.UserHitCount = 0;
        gameData.BallsSpawned = 0;
        gameData.BombsSpawned = 0;
        gameData.SequenceShotSpawned = 0;
        gameData.PowerUpSpawned = 0;
        gameData.PowerUpPicked = 0;
        // These string fields are set to the literal text "null", not to a null reference.
        gameData.ReasonPlayerDied = "null";
        gameData.PowerUpName = "null";
        gameData.UnlockedCharacterName = "null";
        gameData.UnlockedCharacterID = 0;
    }

    public void DeleteAllBallsHard()
    {
        // Every Ball in the scene is destroyed, whether or not it is a child of the current level.
        foreach (Ball ball in FindObjectsOfType<Ball>())
        {
            Destroy(ball.gameObject);
        }
    }

    /// <summary>
    /// Session is incremented before the start event fires, so that event carries the new session
    /// number.
    /// </summary>
    public void StartGame()
    {
        gameData._Talritix.StartRoundTimeStamp();
        gameData.boyIsAlive = true;
        gameData.Session++;

        if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
        {
            gameUI.LevelProgressUI.ResetProgress();
        }
        gameUI.ShowInGameUI();

        gameData.BoyIsPlaying = true;
        gameInput.ConnectController();
        gameData.BallSpawner.StartBallSpawning();
        gameCamera.StartMoveAfterBoy();
        // The spawner, camera follow and start power-up check begin only after the controller is
        // connected and BoyIsPlaying is true.
        gameData.PowerUpsManager.CheckForStartPowerUp();



        if (gameData.isOnBoardingLevel == false)
        {
            gameData._Talritix.FireRoundStartEvent(gameData.Level, gameData.Session);
        }
        else
        {
            gameData._Talritix.FireRoundStartOnBoardingEvent();
        }
    }

    /// <summary>
    /// Every hit adds to HitCount; scoring and progress differ between normal levels and
    /// onboarding.
    /// </summary>
    public void BallHit(Vector3 worldPosition)
    {
        gameData.AudioManager.PlayBitHit();
        if (gameData.isOnBoardingLevel == false)
        {
            gameData.HitCount++;
            gameData.CurrentLevel.BallHitted();
            // Points scale with level and the current Perfect multiplier; for example, Level 4
            // with Perfect 3 adds 12.
            int newScoring = gameData.Level * gameData.Perfect;
            gameData.Score += newScoring;

            if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            {
                gameUI.ScoreUI.UpdateScore();
            }

            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
            {
                gameUI.LevelProgressUI.UpdateProgress();
            }

            if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            {
                gameUI.PerfectScoringUI.SpawnFloatingScore(newScoring + "", worldPosition);
            }
        }
        else
        {
            gameData.HitCount++;
            gameData.HittedBallsInOnboarding++;
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
            {
                // The argument is the ratio of hits so far to hits required; for example, 5 of 10
                // gives one half.
                gameUI.OnBoardingBar.UpdateProgress(gameData.HittedBallsInOnboarding / gameData.NeedBallsToPassOnBoarding);
            }
            // Onboarding adds the bare multiplier, with no level factor.
            var currentScoring = gameData.Perfect;
            gameData.Score += currentScoring;
            if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            {
                gameUI.ScoreUI.UpdateScore();
            }

            if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            {
                gameUI.PerfectScoringUI.SpawnFloatingScore(currentScoring + "", worldPosition);
            }

            // Reaching the required count ends onboarding directly: ZonePassed stops play and
            // spawning, then LevelPassed shows the result.
            if (gameData.HittedBallsInOnboarding >= gameData.NeedBallsToPassOnBoarding)
            {
                ZonePassed();
                LevelPassed();
            }
        }
    }

    /// <summary>
    /// Each power-up plays the shared sound and flash, forwards to the boy, and records its name
    /// for the fail event.
    /// </summary>
    public void SuperBitPowerUp()
    {
        PowerUpFeeling();
        gameData.Boy.SuperBitPowerUp();
        gameData.PowerUpName = gameData.PowerUpNameBigBat;
    }

    public void SuperSpinPowerUp()
    {
        PowerUpFeeling();
        gameData.Boy.SuperSpinPowerUp();
        gameData.PowerUpName = gameData.PowerUpNameSuperSpin;
    }

    public void SuperClonesPowerUp()
    {
        PowerUpFeeling();
        gameData.Boy.SuperClonesPowerUp();
        gameData.PowerUpName = gameData.PowerUpNameClons;
    }

    void PowerUpFeeling()
    {
        gameData.AudioManager.PlayPowerUp();
        gameUI.Flash();
    }

    /// <summary>
    /// Resets the recorded name, so a death after expiry reports the no-power-up name.
    /// </summary>
    public void PowerUpOver()
    {
        gameData.PowerUpName = gameData.PowerUpNameNull;
        gameData.AudioManager.PlayPowerUpOver();
        gameUI.Flash();
    }

    public void TargetsOnPosition()
    {
        gameData.TargetsReadyToShot = true;
    }

    /// <summary>
    /// The level receives the hit count minus one, and the score bonus is doubled; for example,
    /// Level 3, Perfect 2 and 2 ship hits give 3*2*2*2 = 24 points.
    /// </summary>
    public void BombHitShip(int shipHits)
    {
        gameData.AudioManager.PlayBombExplosion();
        gameData.CurrentLevel.BombExploaded(shipHits - 1);
        int newHittingValue = gameData.Level * gameData.Perfect * shipHits * 2;
        gameData.Score += newHittingValue;

        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            gameUI.ScoreUI.UpdateScore();
        }

        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            gameUI.PerfectScoringUI.SpawnFloatingScore(newHittingValue + "!", gameData.Boy.transform.position);
        }

        if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
        {
            gameUI.LevelProgressUI.UpdateProgress();
        }
    }

    /// <summary>
    /// Any hit breaks the perfect streak before lives are checked.
    /// </summary>
    public void BoyHit()
    {
        ResetPerfect();
        gameCamera.PlayerHit();

        // God mode keeps lives unchanged and swaps Stagger for StaggerColor, so the boy only
        // flashes.
        if (!gameData.DEBUG_godMode)
        {
            gameData.BoyCurrentLifes--;
        }

        gameData.UserHitCount++;
        gameData.AudioManager.PlayMaleHurt();
        gameData.AudioManager.PlayBitHit();

        
        // Reaching zero or fewer lives ends the round through GameOver; otherwise the boy
        // staggers.
        if (gameData.BoyCurrentLifes <= 0)
        {
            GameOver();
        }
        else
        {
            if (!gameData.DEBUG_godMode)
            {
                gameData.Boy.Stagger();
            }
            else
            {
                gameData.Boy.StaggerColor();
            }
        }    
    }

    public void BombBoyHit()
    {
        ResetPerfect();
        gameCamera.PlayerHit();
        // Lives are forced to zero, so the check below always reaches GameOver.
        gameData.BoyCurrentLifes = 0;
        gameData.UserHitCount++;
        gameData.AudioManager.PlayMaleHurt();
        gameData.AudioManager.PlayBombExplosion();

        
        if (gameData.BoyCurrentLifes <= 0)
        {
            GameOver();
        }
        else
        {
            gameData.Boy.Stagger();
        }  
    }

    /// <summary>
    /// During onboarding a hit costs no life and never ends the round; it only resets the streak
    /// and gives feedback.
    /// </summary>
    public void BoyHitOnBoarding()
    {
        ResetPerfect();
        gameData.UserHitCount++;
        gameCamera.PlayerHit();
        gameData.AudioManager.PlayMaleHurt();
        gameData.AudioManager.PlayBitHit();
        gameData.Boy.StaggerColor();
    }

    /// <summary>
    /// Each perfect hit starts slow motion and raises the multiplier before scoring.
    /// </summary>
    public void PerfectHit(Vector3 worldPosition)
    {
        SlowMotion();

        gameData.PerfectHitCount++;
        gameData.AudioManager.PlayPerfect();
        // The increment comes before BallHit, so this hit already scores with the new value; for
        // example, Perfect 2 becomes 3 and Level 4 gives 12.
        gameData.Perfect++;
        gameData.Boy.UpdatePerfect();
        gameInput.StopPlayWoosh();

        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            gameUI.ScoreUI.UpdatePerfect();
        }

        if (gameData.DEBUG_showPerfects && !gameData.DEBUG_noUI)
        {
            gameUI.PerfectScoringUI.SpawnFloatingPerfect(gameData.Perfect);
        }

        BallHit(worldPosition);
    }

    /// <summary>
    /// The multiplier drops to 1 before scoring, so a plain hit earns Level points, or 1 during
    /// onboarding.
    /// </summary>
    public void NotPerfectHit(Vector3 worldPosition)
    {
        ResetPerfect();
        BallHit(worldPosition);
    }

    public void MissHit()
    {
        ResetPerfect();
        gameCamera.MissHit();
    }

    /// <summary>
    /// Sets the multiplier back to 1, and only refreshes the boy when the value changed; for
    /// example, 5 becomes 1 and UpdatePerfect runs, while 1 stays 1 and it does not.
    /// </summary>
    public void ResetPerfect()
    {
        var currentPerfect = gameData.Perfect;
        gameData.Perfect = 1;
        if (currentPerfect != gameData.Perfect)
        {
            gameData.Boy.UpdatePerfect();
        }

        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            gameUI.ScoreUI.UpdatePerfect();
        }
    }

    /// <summary>
    /// Ends play in the current zone: lives are refilled, input is cut and spawning stops, leaving
    /// the boy idle until the next move starts.
    /// </summary>
    public void ZonePassed()
    {
        gameData.BoyCurrentLifes = gameData.BoyBasicLifes;
        gameData.BoyIsPlaying = false;
        gameInput.DisconnectController();
        gameData.Boy.ResetMovement();

        gameData.TargetsReadyToShot = false;
        gameData.BallSpawner.StopBallSpawning();
        gameData.BallSpawner.RemoveExistingBalls();
    }

    public void LastBallHitted()
    {

        // The final-zone flag is read before NextZone, so the bridge rotation is skipped only when
        // the zone just finished was the last one.
        bool lastZone = gameData.CurrentLevel.isFinalZone;
        gameData.CurrentLevel.NextZone();
        if (!lastZone)
        {
            gameCamera.BridgeRotation();
        }
    }

    public void NextStageBar()
    {
        if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
        {
            gameUI.LevelProgressUI.NextStage();
        }
    }

    /// <summary>
    /// Slow motion starts before the camera cut, so the final hit is shown in slowed time.
    /// </summary>
    public void FinalHitCam(Transform ball, Transform target)
    {
        SlowMotion();
        gameCamera.LastHitCam(ball, target);
    }

    /// <summary>
    /// Opens the "level_pass" ad, then walks the boy to the next zone with BoyIsPlaying false.
    /// </summary>
    public void MovePlayerToNextZone(Vector3 nextPlayPos)
    {
        ADManager.Instance.OpenAd("level_pass");
        print(gameData.MyCohort + ":" + gameData.DEBUG_thinBridge + ":" + !gameData.DEBUG_coinsOnWideBridge);
        // In this case the bat is frozen and input cut for the walk; otherwise the controller
        // stays connected during the move.
        if (gameData.MyCohort == "NoRunner" || gameData.DEBUG_thinBridge || !gameData.DEBUG_coinsOnWideBridge)
        {
            print("freezeBit");
            gameData.BoyIsPlaying = false;
            gameInput.DisconnectController();
            gameData.Boy.FreezeBit();
        }
        else
        {
            gameData.BoyIsPlaying = false;
            gameInput.ConnectController();
        }

        gameData.AudioManager.StartPlayFootstep();
        gameData.Boy.MoveToNextZone(nextPlayPos);
    }

    /// <summary>
    /// Uses the same condition as MovePlayerToNextZone, so only a bat frozen there is unfrozen and
    /// reconnected here; the two conditions must change together.
    /// </summary>
    public void PlayerMovedToNextStage()
    {
        if (gameData.MyCohort == "NoRunner" || gameData.DEBUG_thinBridge || !gameData.DEBUG_coinsOnWideBridge)
        {
            gameData.Boy.UnfreezeBit();
            gameInput.ConnectController();
        }
        gameData.AudioManager.StopPlayFootstep();
        gameCamera.MainRotation();
        gameData.BoyIsPlaying = true;
        gameData.BallSpawner.StartBallSpawning();
        gameData.PowerUpsManager.CheckForNextStagePowerUp();

        gameData.CurrentLevel.RemoveBridge();
    }

    /// <summary>
    /// Skin progress is shown only on normal levels, and only while some skins remain locked.
    /// </summary>
    public void LevelPassed()
    {
        if (!gameData.isOnBoardingLevel)
        {
            gameData.AudioManager.PlayLevelPassedDelayed();

            if (!gameData.isAllSkinsUnlocked)
            {
                if (!gameData.PassThisLevelUnlockScreen)
                {
                    gameUI.ShowNextSkinWinsBar();
                }
                else
                {
                    gameUI.ShowUnlockedCharacterDelayed();
                }
            }
        }
        else
        {
            // Onboarding resets its hit counter and marks itself passed, so the next InitScene
            // with Level 1 loads the normal level.
            gameData.HittedBallsInOnboarding = 0;
            gameData.AudioManager.PlayLevelPassedDelayed();

            gameData.OnBoardingPassed = true;
        }

        // ProcessScore runs before the level-passed screen, so a new record is flagged and the
        // multiplier reset first.
        ProcessScore();
        gameUI.ShowLevelPassed();
        gameUI.Flash();

        if (gameData.isOnBoardingLevel == false)
        {
            gameData._Talritix.FireRoundEndEvent(gameData.Level, gameData.Session, gameData.Score, gameData.CurrentLevel.GetCurrentStage(), 
                                              gameData.PerfectHitCount, gameData.HitCount, gameData.BallsSpawned, gameData.BombsSpawned, 
                                              gameData.SequenceShotSpawned, gameData._Talritix.GetRoundSeconds(), gameData.PowerUpSpawned, gameData.PowerUpPicked);
        }
        else
        {
            gameData._Talritix.FireRoundOnBoardingEndEvent(gameData.HitCount, gameData.UserHitCount, gameData._Talritix.GetRoundSeconds(), gameData.BallsSpawned, gameData.PerfectHitCount);
        }
    }

    /// <summary>
    /// The fail event reports GetCurrentStage() + 1 as the stage, while the round-end event in
    /// LevelPassed reports it without the offset.
    /// </summary>
    public void GameOver()
    {
        gameData._Talritix.FireRoundFailEvent(gameData.Level, gameData.Session, gameData.Score, gameData.CurrentLevel.GetCurrentStage() + 1, 
                                           gameData.PerfectHitCount, gameData.HitCount, gameData._Talritix.GetRoundSeconds(), gameData.ReasonPlayerDied, 
                                           gameData.BallsSpawned, gameData.BombsSpawned, gameData.SequenceShotSpawned, gameData.PowerUpName, 
                                           gameData.PowerUpSpawned, gameData.PowerUpPicked);

        gameData.boyIsAlive = false;
        // boyWasKilled is set here and cleared by InitScene or ResurrectBoy.
        gameData.boyWasKilled = true;
        gameData.TargetsReadyToShot = false;
        gameData.BallSpawner.StopBallSpawning();
        gameData.BallSpawner.RemoveExistingBalls();
        ProcessScore();
        // Time is restored at once, so a death during slow motion does not leave the death
        // animation slowed.
        NormalTime();
        gameData.Boy.DeathAnim();
        gameCamera.DeathRotation();
        gameData.BoyIsPlaying = false;
        gameInput.DisconnectController();

        // The continue is offered only if all hold: no continue used this run, a rewarded video
        // available, the display interval passed, ads enabled, and a positive readiness answer.
        if (!gameData.ContinueUsed && VoodooSauce.IsRewardedVideoAvailable() && gameData.IsTimePassToShowRV && gameData.DEBUG_showAds && isRebirthAdReady)
        {
            Debug.Log("this.gameUI.ShowContinue");
            gameUI.ShowContinue();
        }
        else
        {
            Debug.Log("this.gameUI.ShowGameOverShowGameOver");
            gameUI.ShowGameOver();
            // Showing the game-over screen clears ContinueUsed, so the next run can offer a
            // continue again.
            gameData.ContinueUsed = false;
        }
    }

    //Particular msg coming from RV button to show the GameOver Tab
    public void ShowGameOverTabAfterContinue()
    {
        gameUI.ShowGameOver();
    }

    /// <summary>
    /// A score above the best replaces it and triggers the new-record UI; equal scores do not.
    /// </summary>
    void ProcessScore()
    {
        if (gameData.BestScore < gameData.Score)
        {
            gameData.BestScore = gameData.Score;
            gameUI.NewRecord();
        }

        // The multiplier is reset here without calling Boy.UpdatePerfect.
        gameData.Perfect = 1;
    }

    /// <summary>
    /// Score is kept, so it carries into the next level; RestartButton zeroes it before calling
    /// this.
    /// </summary>
    void ResetGame()
    {
        gameCamera.StopMoveAfterBoy();
        gameCamera.ResetPositionHard();
        ClearScene();
        InitScene();
        StartGame();
        gameUI.Flash();
    }

    void SlowMotion()
    {
        // Time is slowed to 3%, and the physics step is scaled with it, 0.02 * 0.03 = 0.0006 s, so
        // physics keeps stepping at the same rate relative to game time.
        Time.timeScale = 0.03f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        // Any running recovery is stopped first, so two coroutines do not raise timeScale at once.
        if (slowMotionBackToNormalCoroutine != null)
        {
            StopCoroutine(slowMotionBackToNormalCoroutine);
        }
        slowMotionBackToNormalCoroutine = StartCoroutine(SlowMotionBackToNormalCoroutine());
    }

    IEnumerator SlowMotionBackToNormalCoroutine()
    {
        while (Time.timeScale < 1f)
        {
            // Each frame adds 0.005 plus 2% of the current scale, so recovery speeds up as it
            // goes; from 0.03 the next value is 0.0356.
            Time.timeScale += 0.005f + (Time.timeScale/50);
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            if(Time.timeScale >= 1f)
            {
                Time.timeScale = 1f;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
            }
            // yield return 0 waits one frame; the loop ends once the clamp above brings the scale
            // to exactly 1.
            yield return 0;
        }
        NormalTime();
    }

    void NormalTime()
    {
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    //--- Buttons ---
    public void PlayButton()
    {
        gameData.AudioManager.PlayTap();
        StartGame();
        gameCamera.ResetPositionSmooth();
    }

    public void NextLevelButton()
    {
        gameData.AudioManager.PlayTap();

        // The level number only advances outside onboarding; passing onboarding replays Level 1,
        // which InitScene then treats as a normal level.
        if (!gameData.isOnBoardingLevel)
        {
            gameData.Level++;

            CheckCharacterUnlocked();
        }
        ResetGame();
    }

    public void GetUnlockedCharacterButton()
    {
        gameData._Talritix.FireCharacterUnlocked(gameData.UnlockedCharacterID, gameData.UnlockedCharacterName, gameData.Session);
    }

    /// <summary>
    /// Index 0 means no character was unlocked, so no event is sent.
    /// </summary>
    void CheckCharacterUnlocked()
    {
        int charIndex = gameData.CurrentUnlockedCharacterIndex;
        if (charIndex == 0) return;

        gameData._Talritix.FireSingleEvent("character_unlocked", charIndex);
    }

    public void RestartButton()
    {
        gameData.AudioManager.PlayTap();
        gameData.Score = 0;
        ResetGame();
    }

    public void SoundButton()
    {
        gameData.Sound = !gameData.Sound;
        gameUI.UpdateButtons();
        gameData.AudioManager.PlayTap();
    }

    public void VibrationButton()
    {
        gameData.Vibration = !gameData.Vibration;
        gameUI.UpdateButtons();
        gameData.AudioManager.PlayTap();
    }

    public void SettingsButton()
    {
        gameData.AudioManager.PlayTap();
        gameUI.ToggleSettings();
    }

    public void NoAdsButton()
    {
        gameData.AudioManager.PlayTap();
    }

    public void RestorePurchasesButton()
    {
        gameData.AudioManager.PlayTap();
    }

    public void GDPRButton()
    {
        gameData.AudioManager.PlayTap();
    }



    /// <summary>
    /// The boy's parent object is destroyed and a new boy is spawned from the level, with lives,
    /// input, camera follow and spawning restored.
    /// </summary>
    public void ResurrectBoy()
    {
        gameUI.Flash();
        Destroy(gameData.Boy.gameObject.transform.parent.gameObject);
        gameData.CurrentLevel.SpawnNewBoy();
        gameData.BoyCurrentLifes = gameData.BoyBasicLifes;
        gameData.BoyIsPlaying = true;
        gameData.boyIsAlive = true;
        gameData.boyWasKilled = false;
        gameInput.ConnectController();
        gameData.Boy.ResetMovement();
        gameCamera.StartMoveAfterBoy();
        gameCamera.RessurrectRotation();
        // Targets are marked ready immediately, since the zone was already in play when the boy
        // died.
        gameData.TargetsReadyToShot = true;
        gameData.BallSpawner.StartBallSpawning();
        gameData.PowerUpsManager.PowerUpAfterDeath();
        gameUI.ShowInGameUI();

    }

    public void ShowRewardedVideoResurrect()
    {
        Debug.Log("ShowRewardedVideoResurrect");
        gameData.AudioManager.PlayTap();
        RewardedReviveWatched(true);
    }

    /// <summary>
    /// A watched video revives the boy and marks the continue as used, so GameOver will not offer
    /// it again this run; otherwise the level restarts with score zero.
    /// </summary>
    public void RewardedReviveWatched(bool isWatched)
    {
        if (isWatched)
        {
            ResurrectBoy();
            gameData.ContinueUsed = true;
        }
        else
        {
            RestartButton();
        }
    }

    /// <summary>
    /// Resets progress and the debug freeze flags, then rebuilds the scene and returns to the main
    /// screen without starting a round.
    /// </summary>
    public void DEBUG_ResetData()
    {
        gameData.Level = 1;
        gameData.OnBoardingPassed = false;
        gameData.BestScore = 0;
        gameData.Score = 0;
        gameData.DEBUG_freezeCameraRotation = false;
        gameData.DEBUG_freezeBallIndex = false;
        gameData.DEBUG_freezeBoyIndex = false;
        gameData.DEBUG_freezeEnvIndex = false;
        gameData.DEBUG_freezeBallRate = false;
        gameData.DEBUG_freezeBallSpeed = false;
        gameCamera.StopMoveAfterBoy();
        gameCamera.ResetPositionHard();
        // The cohort is recomputed before InitScene, so the rebuilt scene uses the reset data.
        gameData.UpdateCohort();
        ClearScene();
        InitScene();

        gameUI.ShowMainScreen();
    }

    /// <summary>
    /// Rebuilds the current level without changing progress, then shows the main screen.
    /// </summary>
    public void DEBUG_ResetLevel()
    {
        gameCamera.StopMoveAfterBoy();
        gameCamera.ResetPositionHard();
        ClearScene();
        InitScene();

        gameUI.ShowMainScreen();
    }

    public void DEBUG_SetCameraFov(float newFov)
    {
        gameCamera.DEBUG_SetFov(newFov);
    }

    /// <summary>
    /// Each rotation setter first sets the freeze flag, so the value set here is meant to stay.
    /// </summary>
    public void DEBUG_SetCameraRotation(Vector3 rot)
    {
        gameData.DEBUG_freezeCameraRotation= true;
        gameCamera.DEBUG_SetRotation(rot);
    }

    public void DEBUG_SetCameraRotation_x(float x_rot)
    {
        gameData.DEBUG_freezeCameraRotation = true;
        gameCamera.DEBUG_SetRotation_x(x_rot);
    }

    public void DEBUG_SetCameraRotation_y(float y_rot)
    {
        gameData.DEBUG_freezeCameraRotation = true;
        gameCamera.DEBUG_SetRotation_y(y_rot);
    }

    public void DEBUG_SetCameraRotation_z(float z_rot)
    {
        gameData.DEBUG_freezeCameraRotation = true;
        gameCamera.DEBUG_SetRotation_z(z_rot);
    }

}
