/*
 * Moves the game's UI between main screen, in-game, level-passed, game-over and continue states by
 * turning child UI components on and off. Many steps are gated by GameData debug flags such as
 * DEBUG_noUI, DEBUG_showScore and DEBUG_showLevelBar. Each state method turns on its own panels
 * and turns off some panels of other states. The game-over and level-passed transitions also ask
 * ADManager to open an ad. The unlocked-character screen can be shown after a 0.2 second delay.
 */
using UnityEngine;
using System.Collections;

public class GameUI : MonoBehaviour
{
    [SerializeField] private LevelProgressUI levelProgressUI;
	[SerializeField] private OnBoardingBar onBoardingBar;
	[SerializeField] private ScoreUI scoreUI;
    [SerializeField] private BestScoreUI bestScoreUI;
    [SerializeField] private LevelPassedUI levelPassedUI;
    [SerializeField] private GameOverUI gameOverUI;
    [SerializeField] private MainUI mainUI;
    [SerializeField] private FlashUI flashUI;
    [SerializeField] private  OnBoardingUI onBoardingUI;
	[SerializeField] private  PerfectScoringUI perfectScoringUI;
    [SerializeField] private SettingsUI settingsUI;
	[SerializeField] private NextCharacterBarUI nextCharacterBarUI;
	[SerializeField] private UnlockedCharacterScreenUI unlockedCharacterScreenUI;

    [SerializeField]
    private GameObject noAdsScreen;

    [SerializeField]
    private GameObject noAdsButtonMainScreen;


    public LevelProgressUI LevelProgressUI
    {
        get 
        { 
            return levelProgressUI;
        }
    }

    public OnBoardingBar OnBoardingBar
	{
		get 
		{ 
			return onBoardingBar;
		}
	}

	public ScoreUI ScoreUI
	{
		get 
		{ 
			return scoreUI;
		}
	}

	public PerfectScoringUI PerfectScoringUI
	{
		get 
		{ 
			return perfectScoringUI;
		}
	}



    private GameData gameData;
    private GameCore gameCore;
	private Coroutine showUnlockedCharacterTabDelayed;

	/// <summary>
	/// The state methods read the debug flags through gameData, so they must not run before this
	/// lookup.
	/// </summary>
	void Awake()
    {
        gameData = FindObjectOfType<GameData>();  
        gameCore = FindObjectOfType<GameCore>();
    }

	public void ShowMainScreen()
    {
        // The nested ifs mean the level bar shows only when UI is enabled and DEBUG_showLevelBar
        // is set.
        if (!gameData.DEBUG_noUI)
		if (gameData.DEBUG_showLevelBar)
        levelProgressUI.ActivateTab();

		// During the onboarding level the main tab is left as it was.
		if (!gameData.isOnBoardingLevel)
        mainUI.ActivateTab();

		if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        bestScoreUI.ActivateTab();

		if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
		bestScoreUI.ShowBestScore();

        // These resets run whatever the flags are, clearing the end-of-level panels.
        gameOverUI.DeactivateTab();
        levelPassedUI.DeactivateTab();
		settingsUI.ActivateMainTab();

		if (!gameData.DEBUG_noUI)
		nextCharacterBarUI.DeactivateTab();

    }

	public void ShowInGameUI()
	{
		if (!gameData.DEBUG_noUI)
        onBoardingUI.ShowOnBoarding();

		// Only scoreUI.ActivateTab is guarded by this if; the deactivations after it always run.
		if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        scoreUI.ActivateTab();
        bestScoreUI.DeactivateTab();
        mainUI.DeactivateTab();
        levelPassedUI.DeactivateTab();
        gameOverUI.DeactivateTab();

		if (gameData.DEBUG_showPerfects)
		perfectScoringUI.ActivateTab();

		nextCharacterBarUI.DeactivateTab();
		unlockedCharacterScreenUI.DeactivateTab();

		settingsUI.DeactivateTab();

	}

    public void Flash()
    {
        flashUI.Flash();
    }

    public void DeactivateLevelPassed()
	{
		levelPassedUI.DeactivateTab();
	}

    public void ShowGameOver()
    {
      Debug.Log("GameOver");
      // The level_fail ad is requested before the game-over panel is turned on.
      ADManager.Instance.OpenAd("level_fail");
      settingsUI.ActivateMainTab();

	  if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
      scoreUI.HidePerfect();

	  if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
      bestScoreUI.ActivateTab();

	  gameOverUI.ActivateGameOverTab();
	  perfectScoringUI.DeactivateTab();

    }

    public void ShowContinue()
    {

        Debug.Log("ShowContinue");
		 if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        scoreUI.HidePerfect();

        gameOverUI.ActivateContinueTab();
        perfectScoringUI.DeactivateTab();

    }

    public void ShowNextSkinWinsBar()
    {
		if (gameData.DEBUG_noUI)
			return;
		
		nextCharacterBarUI.ActivateTab();
		// Example: previous skin at level 5, next skin at 10 and current level 7 pass 3, 1 and 3.
		nextCharacterBarUI.ShowPoints(gameData.NextSkinOn - gameData.PreviousSkinWasAt - 2, gameData.Level - gameData.PreviousSkinWasAt - 1, gameData.NextSkinOn - gameData.Level);
    }

	/// <summary>
	/// Restarting the coroutine means several calls within 0.2 seconds show the screen once, 0.2
	/// seconds after the last call.
	/// </summary>
	public void ShowUnlockedCharacterDelayed()
    {
		if (showUnlockedCharacterTabDelayed != null)
		{
			StopCoroutine(showUnlockedCharacterTabDelayed);
		}
		showUnlockedCharacterTabDelayed = StartCoroutine(ShowUnlockedCharacterTabDelayed());
    }


	private IEnumerator ShowUnlockedCharacterTabDelayed()
	{
		yield return new WaitForSeconds(0.2f);
		ShowUnlockedCharacterTab();
	}


	public void ShowUnlockedCharacterTab()
    {
        unlockedCharacterScreenUI.ActivateTab();
    }

    public void ShowLevelPassed()
    {
      
        settingsUI.ActivateMainTab();

		// The score is updated before HidePerfect runs and before the best score panel shows.
		if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        scoreUI.UpdateScore();

		if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        scoreUI.HidePerfect();
        
		if (!gameData.DEBUG_noUI)
		if (gameData.DEBUG_showLevelBar)
        levelProgressUI.LevelPassed();
        
		if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        bestScoreUI.ActivateTab();
        // Shown whatever the score flags are; LevelPassedUI.ActivateTab also requests the
        // level_win ad.
        levelPassedUI.ActivateTab();
		
		// With DEBUG_noUI set, the perfect scoring panel is left as it is.
		if (gameData.DEBUG_noUI)
			return;
		
		perfectScoringUI.DeactivateTab();

    }

    public void NewRecord()
    {
		if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        scoreUI.NewRecord();

		if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        bestScoreUI.ShowNewRecord();
    }
    
    public void UpdateButtons()
    {        
   
       settingsUI.UpdateButtonsButton();
       
    }
    
    public void HideSettings()
    {
        settingsUI.DeactivateTab();
    }
    
    public void ToggleSettings()
    {
        settingsUI.SettingsButton();
    }
    
    public void ShowNoAdsScreen()
    {
        noAdsScreen.SetActive(true);
    }
    
    public void HideNoAdsScreen()
    {
        noAdsScreen.SetActive(false);
    }
    
    public void HideNoAdsButton()
    {
        noAdsButtonMainScreen.SetActive(false);
    }
    
    public void DEBUG_HidePerfects()
    {
        perfectScoringUI.DeactivateTab();
    }
    
    public void DEBUG_HideScore()
    {
        scoreUI.DeactivateTab();
        bestScoreUI.DeactivateTab();
    }
    

    /// <summary>
    /// Unlike ShowInGameUI, this ignores every flag and also hides the level progress bar.
    /// </summary>
    public void DEBUG_HideInGameUI()
    {
        scoreUI.DeactivateTab();
        bestScoreUI.DeactivateTab();
        mainUI.DeactivateTab();
        levelPassedUI.DeactivateTab();
        gameOverUI.DeactivateTab();
        perfectScoringUI.DeactivateTab();
        nextCharacterBarUI.DeactivateTab();
        unlockedCharacterScreenUI.DeactivateTab();
        settingsUI.DeactivateTab();
        levelProgressUI.DeactivateTab();
    }
}
