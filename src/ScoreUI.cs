/*
 * Shows the in-game score and perfect multiplier, and switches the same tab to a new-record view.
 * All the values come from GameData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour
{
    [SerializeField] private GameObject scoreTab;
    [SerializeField] private Text levelScore;
    [SerializeField] private Text perfectMod;
    [SerializeField] private Text newRecordScore;
    [SerializeField] private GameObject perfectText;
    [SerializeField] private GameObject scoreText;
    [SerializeField] private GameObject newRecordText;

    private GameData gameData;
    private GameCore gameCore;
    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        ActivateTab();
    }

    /// <summary>
    /// Debug flags gate the tab: nothing happens if DEBUG_noUI is set or DEBUG_showScore is off.
    /// Otherwise the tab opens in the in-game view with refreshed texts.
    /// </summary>
    public void ActivateTab()
    {
        if (gameData.DEBUG_noUI)
            return;

        if (!gameData.DEBUG_showScore) return;

        ShowInGameScore();
        scoreTab.SetActive(true);
        UpdatePerfect();
        UpdateScore();
    }

    public void DeactivateTab()
    {
        scoreTab.SetActive(false);
    }

    public void UpdateScore()
    {
        // The in-game label stays blank until the score is positive, while the record label always
        // shows the score, 0 included.
        levelScore.text = gameData.Score <= 0 ? string.Empty : gameData.Score.ToString();
        newRecordScore.text = gameData.Score.ToString();
    }

    public void UpdatePerfect()
    {
        // Hidden for multipliers of 1 or less; a Perfect of 3 shows "x3".
        perfectMod.text = gameData.Perfect <= 1 ? string.Empty : "x" + gameData.Perfect.ToString();
    }

    public void HidePerfect()
    {
        perfectMod.text = string.Empty;
    }

    public void NewRecord()
    {
        ShowNewRecord();
        newRecordScore.text = gameData.Score.ToString();
    }

    public void ShowNewRecord()
    {
        perfectText.SetActive(false);
        scoreText.SetActive(false);
        newRecordText.SetActive(true);
    }

    public void ShowInGameScore()
    {
        perfectText.SetActive(true);
        scoreText.SetActive(true);
        newRecordText.SetActive(false);
    }
}
