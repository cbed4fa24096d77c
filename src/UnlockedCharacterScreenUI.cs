/*
 * Runs a two-step character unlock screen. A pre-unlock panel appears first with a sound. After
 * pause seconds the unlocked panel replaces it, with the new character model spawned under
 * characterSpawnPoint. ShowUnlockedScreen also records the character's index and name in GameData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnlockedCharacterScreenUI : MonoBehaviour
{
    [SerializeField] private GameObject preUnlockCharacterScreenUI;
    [SerializeField] private GameObject unlockedCharacterScteenUI;

    [SerializeField] private Transform characterSpawnPoint;
    [SerializeField] private float pause = 1.7f;

    private GameData gameData;
    private GameUI gameUI;

    private GameObject currentCharacter;
    
    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameUI = FindObjectOfType<GameUI>();
    }

    public void ActivateTab()
    {
        // Removes any model left from an earlier showing so that only one is displayed.
        if (currentCharacter != null)
        {
            Destroy(currentCharacter);
        }

        preUnlockCharacterScreenUI.SetActive(true);
        gameData.AudioManager.PlayUnlockingCharacter();

        StartCoroutine(ShowUnlockedScreenDelayed());
    }

    IEnumerator ShowUnlockedScreenDelayed()
    {
        yield return new WaitForSeconds(pause);
        ShowUnlockedScreen();
    }

    public void ShowUnlockedScreen()
    {
        gameUI.DeactivateLevelPassed();
        preUnlockCharacterScreenUI.SetActive(false);
        unlockedCharacterScteenUI.SetActive(true);

        // The prefab must carry a CharacterName component, whose Name is copied into GameData.
        currentCharacter = Instantiate(gameData.CurrentUnlockedCharacter, characterSpawnPoint.position, Quaternion.identity, characterSpawnPoint);
        gameData.UnlockedCharacterID = gameData.CurrentUnlockedCharacterIndex;
        gameData.UnlockedCharacterName = currentCharacter.GetComponent<CharacterName>().Name;

        // Turns the model 200 degrees around y and moves it to local y -0.5 and z -2, keeping its
        // x.
        currentCharacter.transform.localRotation = Quaternion.Euler(0, 200, 0);
        currentCharacter.transform.localPosition = new Vector3(currentCharacter.transform.localPosition.x, -0.5f, -2f);

        gameUI.Flash();
        gameData.AudioManager.PlaySkinUnlocked();
    }

    public void DeactivateTab()
    {
        preUnlockCharacterScreenUI.SetActive(false);
        unlockedCharacterScteenUI.SetActive(false);
        // Destroys the model so that the next ActivateTab starts with an empty spawn point.
        if (currentCharacter != null)
        {
            Destroy(currentCharacter);
        }
    }
}
