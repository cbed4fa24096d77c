/*
 * Shows or hides the main-menu panel and reports its visibility through IsActive; on Start it asks
 * ADManager to open the banner ad.
 */
using UnityEngine;

public class MainUI : MonoBehaviour
{
    [SerializeField]
    private GameObject mainTab;
    private GameData gameData;
    
    public bool IsActive
    {
         get
         {
             return mainTab.activeSelf;
         }
    }
    
    private void Awake()
    {
        gameData = GameObject.FindObjectOfType<GameData>();
    }

    void Start ()
    {
      Debug.Log ("bannerbannerStart");
      ADManager.Instance.OpenAd ("banner");

    }

    public void ActivateTab ()
    {
        mainTab.SetActive(true);

    }

    public void DeactivateTab()
    {
        mainTab.SetActive(false);
    }
}
