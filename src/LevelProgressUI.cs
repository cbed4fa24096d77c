/*
 * Draws level progress in one of two layouts, a normal one and an easy one, chosen by
 * GameData.isEasyLevel2Stages. UpdateProgress fills the current stripe with the zone's progress.
 * NextStage fills the current point and stripe and moves to the next stage. ResetProgress,
 * LevelPassed and UpdateLevel change both layouts, while stage progress touches only the chosen
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgressUI : MonoBehaviour 
{
    [SerializeField]
    private GameObject levelProgressTab;
    [SerializeField]
    private Text currentLevelText;
    [SerializeField]
    private Text nextLevelText;
    /// <summary>
    /// Index of the stripe and point being filled, shared by both layouts.
    /// </summary>
    [SerializeField]
    private int currentStage = 0;
    [SerializeField]
    private Image[] progressStripes;
    [SerializeField]
    private Image[] progressPoints;
    [SerializeField]
    private GameObject levelProgressEasyTab;
    [SerializeField]
    private Text currentEasyLevelText;
    [SerializeField]
    private Text nextEasyLevelText;
    [SerializeField]
    private int currentEasyStage = 0;
    [SerializeField]
    private Image[] progressEasyStripes;
    [SerializeField]
    private Image[] progressEasyPoints;

    private GameData gameData;
    private GameCore gameCore;

    /// <summary>
    /// ActivateTab reads gameData, so it must run after the lookup.
    /// </summary>
    void Awake()
    {
        gameData = FindObjectOfType<GameData>();  
        gameCore = FindObjectOfType<GameCore>();  

        ActivateTab();
    }

    public void ActivateTab()
    {
      if (gameData.isEasyLevel2Stages)
      {
        levelProgressEasyTab.SetActive(true);
        levelProgressTab.SetActive(false);
      } else
      {
        levelProgressEasyTab.SetActive(false);
        levelProgressTab.SetActive(true);
      }
     
    }

    public void DeactivateTab()
    {
      levelProgressEasyTab.SetActive(false);
      levelProgressTab.SetActive(false);
      
    }

    /// <summary>
    /// Also sets the stage back to 0 and refreshes both level texts.
    /// </summary>
    public void ResetProgress()
    {
        foreach (Image it in progressStripes)
        {
            it.fillAmount = 0;
        }

        foreach (Image it in progressPoints)
        {
            it.fillAmount = 0;
        }

        foreach (Image it in progressEasyStripes)
        {
            it.fillAmount = 0;
        }

        foreach (Image it in progressEasyPoints)
        {
            it.fillAmount = 0;
        }

        currentStage = 0;
        UpdateLevel();
    }

    public void LevelPassed()
    {
        foreach (Image it in progressStripes)
        {
            it.fillAmount = 1;
        }

        foreach (Image it in progressPoints)
        {
            it.fillAmount = 1;
        }

        foreach (Image it in progressEasyStripes)
        {
            it.fillAmount = 1;
        }

        foreach (Image it in progressEasyPoints)
        {
            it.fillAmount = 1;
        }
    }

    /// <summary>
    /// Stages past the last stripe are ignored. With 3 stripes, stage 1 and zone progress 0.5
    /// half-fill the second stripe.
    /// </summary>
    public void UpdateProgress()
    {
      if (gameData.isEasyLevel2Stages)
      {
        if (currentStage >= progressEasyStripes.Length)
        {
          return;
        }
        progressEasyStripes [currentStage].fillAmount = gameData.CurrentLevel.ZoneProgress ();
      } else
      {
        if (currentStage >= progressStripes.Length)
        {
          return;
        }
        progressStripes [currentStage].fillAmount = gameData.CurrentLevel.ZoneProgress ();
      }
    }

    /// <summary>
    /// The bounds checks skip fills when a layout has fewer images than stages, but the stage still
    /// advances.
    /// </summary>
    public void NextStage()
    {
      if (gameData.isEasyLevel2Stages)
      {

        if (currentStage < progressEasyPoints.Length)
        {
          progressEasyPoints [currentStage].fillAmount = 1;
        }
        if (currentStage < progressEasyStripes.Length)
        {
          progressEasyStripes [currentStage].fillAmount = 1;
        }
        currentStage++;
      } else
      {
      
        if (currentStage < progressPoints.Length)
        {
          progressPoints [currentStage].fillAmount = 1;
        }

        if (currentStage < progressStripes.Length)
        {
          progressStripes [currentStage].fillAmount = 1;    
        }
        currentStage++;
      }
    }

    /// <summary>
    /// Example: level 7 shows 7 and 8 in both layouts.
    /// </summary>
    public void UpdateLevel()
    {
        currentLevelText.text = (gameData.Level).ToString();
        nextLevelText.text = (gameData.Level + 1).ToString(); 
        currentEasyLevelText.text = (gameData.Level).ToString();
        nextEasyLevelText.text = (gameData.Level + 1).ToString(); 
    }
}
