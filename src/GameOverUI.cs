/*
 * Switches between a game-over panel and a continue panel, turning on at most one of them, or
 * hides both.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    [SerializeField]
    private GameObject gameOverTab;

    [SerializeField]
    private GameObject continueTab;


    public void ActivateGameOverTab ()
    {
        gameOverTab.SetActive (true);
        continueTab.SetActive (false);
    }

    public void ActivateContinueTab ()
    {
        gameOverTab.SetActive (false);
        continueTab.SetActive (true);
    }

    public void DeactivateTab ()
    {
        continueTab.SetActive (false);
        gameOverTab.SetActive (false);
    }
}
