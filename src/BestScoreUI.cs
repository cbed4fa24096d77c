/*
 * Shows the best-score tab and switches between the best score and a new-record marker using
 * GameData. Awake opens the tab only when the debug score display is on and the UI is not
 * disabled. The tab closes itself when there is no best score above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScoreUI : MonoBehaviour
{
    [SerializeField]
    private GameObject bestScoreTab = null;

    [SerializeField]
    private GameObject bestScoreObj = null;
    [SerializeField]
    private GameObject newRecordObj = null;

    [SerializeField]
    private Text bestScoreText = null;

    //cache
    private GameData gameData = null;
    private GameCore gameCore = null;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();

        if (!gameData.DEBUG_showScore || gameData.DEBUG_noUI) return;
        ActivateTab();
    }

    public void ActivateTab()
    {
        bestScoreTab.SetActive(true);
        UpdateBestScore();
    }

    public void DeactivateTab()
    {
        HideNewRecord();
        bestScoreTab.SetActive(false);
    }

    public void UpdateBestScore()
    {
        if (gameData.BestScore > 0)
        {
            bestScoreText.text = gameData.BestScore.ToString();
        }
        else
        {
            // A best score of zero or below hides the tab, which also hides the new-record marker.
            DeactivateTab();
        }
    }

    public void ShowNewRecord()
    {
        // The best-score label is toggled only when debug scoring is shown, but the new-record
        // object is toggled in every case.
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            bestScoreObj.SetActive(false);
        }

        newRecordObj.SetActive(true);
    }

    public void HideNewRecord()
    {
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            bestScoreObj.SetActive(true);
        }

        newRecordObj.SetActive(false);
    }

    /// <summary>
    /// Same effect as HideNewRecord.
    /// </summary>
    public void ShowBestScore()
    {
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            bestScoreObj.SetActive(true);
        }

        newRecordObj.SetActive(false);
    }
}
