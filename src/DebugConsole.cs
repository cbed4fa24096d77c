/*
 * Backs a debug panel whose UI controls call these public methods. Each handler writes a DEBUG_
 * field or a value on the shared GameData, and some then act at once through GameCore, GameUI or
 * the two trackers. UpdateNames refreshes the labels after index or speed changes. Text inputs
 * read the current value first, a parse failure leaves it in place, and the finally block applies
 * it either way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugConsole : MonoBehaviour
{
    [SerializeField]
    private GameObject debugControlTab, debugControlScreen, contentTab, coveredBackground;

    [SerializeField]
    private Text boyName, ballName, envName, ballSpawnSpeedModifierPlaceHolder, ballMoveSpeedModifierPlaceHolder;

    [SerializeField]
    private List<string> boyNamesArray = new List<string>();

    [SerializeField]
    private List<string> ballNamesArray = new List<string>();

    [SerializeField]
    private List<string> envNamesArray = new List<string>();

    private GameData gameData;
    private GameCore gameCore;
    private GameUI gameUI;

    [SerializeField]
    private DebugFingerTracker debugFingerTracker;

    [SerializeField]
    private DebugCharacterTracker debugCharacterTracker;

    /// <summary>
    /// Holds the last angle entered per axis, with X starting at 32 and Y and Z at 0. Each axis
    /// setter sends the whole triple, so earlier entries are kept.
    /// </summary>
    private float x_rot = 32f, y_rot, z_rot;

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        gameUI = FindObjectOfType<GameUI>();
        // Uses the variant that only hides the screen, so no level reset runs during Awake.
        CloseTabOnStart();
    }

    public void UpdateNames()
    {
        // Each DEBUG_ index must lie within its list's range, since List<string> indexing throws
        // ArgumentOutOfRangeException otherwise.
        boyName.text = boyNamesArray[gameData.DEBUG_boyIndex];
        ballName.text = ballNamesArray[gameData.DEBUG_ballIndex];
        envName.text = envNamesArray[gameData.DEBUG_envIndex];
        ballSpawnSpeedModifierPlaceHolder.text = gameData.RateModifierCalculated.ToString();
        ballMoveSpeedModifierPlaceHolder.text = gameData.SpeedModifierCalculated.ToString();
    }

    public void OpenTab()
    {
        debugControlScreen.SetActive(true);
        contentTab.transform.localPosition = new Vector3(0, -5000, 0);
        UpdateNames();
    }

    public void CloseTab()
    {
        debugControlScreen.SetActive(false);
        // Unlike CloseTabOnStart, closing also resets the level.
        gameCore.DEBUG_ResetLevel();
    }

    public void CloseTabOnStart()
    {
        debugControlScreen.SetActive(false);
    }

    public void ResetData()
    {
        gameCore.DEBUG_ResetData();
        UpdateNames();
    }

    public void SetLevel(string level)
    {
        // Seeded with the current level, so an entry such as "abc" keeps it; the finally block
        // still writes it back and resets the level.
        int levelInt = gameData.Level;
        try
        {
            levelInt = int.Parse(level);
        }
        catch (Exception)
        {

        }
        finally
        {
            gameData.Level = levelInt;
            gameCore.DEBUG_ResetLevel();
            UpdateNames();
        }
    }

    public void SetBallSpawnSpeed(string spawnSpeed)
    {
        // Falls back to the current computed rate on a parse failure. The finally block then sets
        // the freeze flag and the value together in both cases.
        float spawnSpeedFloat = gameData.RateModifierCalculated;
        try
        {
            spawnSpeedFloat = float.Parse(spawnSpeed);

        }
        catch (Exception)
        {

        }
        finally
        {

            gameData.DEBUG_freezeBallRate = true;
            gameData.DEBUG_ballRate = spawnSpeedFloat;
            UpdateNames();
        }

    }

    public void SetBallMoveSpeed(string moveSpeed)
    {
        // Uses the same fallback pattern as SetBallSpawnSpeed, applied to the move speed.
        float moveSpeedFloat = gameData.SpeedModifierCalculated;
        try
        {
            moveSpeedFloat = float.Parse(moveSpeed);
        }
        catch (Exception)
        {

        }
        finally
        {

            gameData.DEBUG_freezeBallSpeed = true;
            gameData.DEBUG_ballSpeed = moveSpeedFloat;
            UpdateNames();
        }
    }

    public void SetCoveredBackColor(string stringColor)
    {
        Color color;
        // TryParseHtmlString accepts forms such as "#RRGGBB" or "red"; an unparsable string leaves
        // the colour unchanged.
        if (ColorUtility.TryParseHtmlString(stringColor, out color))
        {
            coveredBackground.GetComponent<SpriteRenderer>().color = color;
        }

    }

    public void SetCameraFov(string fov)
    {
        // This parse has no fallback, so an invalid entry throws FormatException before GameCore
        // is called.
        gameCore.DEBUG_SetCameraFov(float.Parse(fov));
    }

    public void SetCameraRotation_x(string xRot)
    {
        try
        {
            x_rot = float.Parse(xRot);
        }
        catch (Exception)
        {

        }
        finally
        {

            gameCore.DEBUG_SetCameraRotation(new Vector3(x_rot, y_rot, z_rot));
        }
    }

    public void SetCameraRotation_y(string yRot)
    {
        try
        {
            y_rot = float.Parse(yRot);
        }
        catch (Exception)
        {

        }
        finally
        {

            gameCore.DEBUG_SetCameraRotation(new Vector3(x_rot, y_rot, z_rot));
        }
    }

    public void SetCameraRotation_z(string zRot)
    {
        try
        {
            z_rot = float.Parse(zRot);
        }
        catch (Exception)
        {

        }
        finally
        {

            gameCore.DEBUG_SetCameraRotation(new Vector3(x_rot, y_rot, z_rot));
        }
    }

    public void ShowDebugABConsole()
    {
    }

    public void NextBallSkin()
    {
        gameData.DEBUG_freezeBallIndex = true;
        gameData.DEBUG_ballIndex++;
        UpdateNames();
    }

    public void PrevBallSkin()
    {
        gameData.DEBUG_freezeBallIndex = true;
        gameData.DEBUG_ballIndex--;
        UpdateNames();
    }

    public void NextBoySkin()
    {
        gameData.DEBUG_freezeBoyIndex = true;
        // Changing the boy also sets the ball freeze flag, while the ball buttons leave the boy
        // flag alone.
        gameData.DEBUG_freezeBallIndex = true;
        gameData.DEBUG_boyIndex++;
        UpdateNames();
    }

    public void PrevBoySkin()
    {
        gameData.DEBUG_freezeBoyIndex = true;
        gameData.DEBUG_freezeBallIndex = true;
        gameData.DEBUG_boyIndex--;
        UpdateNames();
    }

    public void NextEnvSkin()
    {
        gameData.DEBUG_freezeEnvIndex = true;
        gameData.DEBUG_envIndex++;
        UpdateNames();
    }

    public void PrevEnvSkin()
    {
        gameData.DEBUG_freezeEnvIndex = true;
        gameData.DEBUG_envIndex--;
        UpdateNames();
    }

    public void Toggle_godMode(bool newValue)
    {
        gameData.DEBUG_godMode = newValue;
    }
    public void Toggle_noOnboarding(bool newValue)
    {
        gameData.DEBUG_noOnboarding = newValue;
    }

    public void Toggle_showPlayer(bool newValue)
    {
        gameData.DEBUG_showPlayer = newValue;

        // The link is inverted: hiding the player starts the marker tracker, and showing him stops
        // it.
        if (gameData.DEBUG_showPlayer)
        {
            debugCharacterTracker.DEBUG_StopTracking();
        }
        else
        {
            debugCharacterTracker.DEBUG_StartTracking();
        }
    }
    public void Toggle_noUI(bool newValue)
    {
        gameData.DEBUG_noUI = newValue;

        // Only switching the UI off acts at once; switching it back on just stores the flag.
        if (!gameData.DEBUG_noUI) return;
        gameUI.DEBUG_HideInGameUI();
        gameUI.DEBUG_HideScore();
        gameUI.DEBUG_HidePerfects();
        gameUI.LevelProgressUI.DeactivateTab();
    }
    public void Toggle_showAds(bool newValue)
    {
        gameData.DEBUG_showAds = newValue;
        // Turning ads off hides the banner and cross-promotion at once; turning them on only
        // stores the flag.
        if (!gameData.DEBUG_showAds)
        {
            VoodooSauce.HideBanner();
            VoodooSauce.HideCrossPromo();
        }
    }
    public void Toggle_showLevelBar(bool newValue)
    {
        gameData.DEBUG_showLevelBar = newValue;
        if (!gameData.DEBUG_showLevelBar)
        {
            gameUI.LevelProgressUI.DeactivateTab();
        }
        else
        {
            gameUI.LevelProgressUI.ActivateTab();
            // Showing the bar again also resets its progress.
            gameUI.LevelProgressUI.ResetProgress();
        }


    }
    public void Toggle_showPerfects(bool newValue)
    {
        gameData.DEBUG_showPerfects = newValue;
        // As in Toggle_showScore, only hiding acts at once; turning it back on just stores the
        // flag.
        if (gameData.DEBUG_showPerfects) return;
        gameUI.DEBUG_HidePerfects();
    }
    public void Toggle_showScore(bool newValue)
    {
        gameData.DEBUG_showScore = newValue;
        if (gameData.DEBUG_showScore) return;
        gameUI.DEBUG_HideScore();
    }
    public void Toggle_thinBridge(bool newValue)
    {
        // BridgeCoinSpawner.SpawnCoins places no coins while this flag is set.
        gameData.DEBUG_thinBridge = newValue;
    }
    public void Toggle_trackFinger(bool newValue)
    {
        gameData.DEBUG_trackFinger = newValue;

        if (gameData.DEBUG_trackFinger)
        {
            debugFingerTracker.DEBUG_StartFingerTracking();
        }
        else
        {
            debugFingerTracker.DEBUG_StopFingerTracking();
        }
    }
    public void Toggle_voxelCharacters(bool newValue)
    {
        gameData.DEBUG_voxelCharacters = newValue;
    }
    public void Toggle_coinsOnWideBridge(bool newValue)
    {
        // BridgeCoinSpawner.SpawnCoins places coins only while this flag is set.
        gameData.DEBUG_coinsOnWideBridge = newValue;
    }

    public void Toggle_coverBackground(bool newValue)
    {
        gameData.DEBUG_coverBackground = newValue;
        coveredBackground.SetActive(gameData.DEBUG_coverBackground);
    }

}
