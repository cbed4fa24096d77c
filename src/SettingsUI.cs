/*
 * Toggles a main settings panel and a nested settings panel. Opening the main panel or closing the
 * whole tab also closes the nested one.
 */
using UnityEngine;

public class SettingsUI : MonoBehaviour
{
    [SerializeField] private GameObject mainSettingsTab;
    [SerializeField] private GameObject settingsTab;

    [SerializeField] private SoundButton soundButton;
    [SerializeField] private VibrationButton vibrationButton;

    public void ActivateMainTab()
    {
        mainSettingsTab.SetActive(true);
        DeactivateSettingsTab();
    }

    public void ActivateSettingsTab()
    {
        settingsTab.SetActive(true);
    }

    public void SettingsButton()
    {
        // Toggles based on the nested panel's own activeSelf state.
        if (settingsTab.activeSelf)
        {
            DeactivateSettingsTab();
        }
        else
        {
            ActivateSettingsTab();
        }
    }

    public void DeactivateSettingsTab()
    {
        settingsTab.SetActive(false);
    }

    public void DeactivateTab()
    {
        DeactivateSettingsTab();
        mainSettingsTab.SetActive(false);
    }

    /// <summary>
    /// Refreshes the sound button's sprite and color from GameData.
    /// </summary>
    public void UpdateButtonsButton()
    {
        soundButton.UpdateButton();
    }
}
