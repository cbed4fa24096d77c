/*
 * Shows the sound toggle's state by swapping the image's sprite and tint according to
 * gameData.Sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{
    [SerializeField] private Image soundImage;
    [SerializeField] private Color soundOnColor;
    [SerializeField] private Color soundOffColor;
    [SerializeField] private Sprite soundOn;
    [SerializeField] private Sprite soundOff;

    private GameData gameData;

    private void OnEnable()
    {
        // GameData is looked up on every enable, and the button is then refreshed so it matches
        // settings changed while it was hidden.
        gameData = FindObjectOfType<GameData>();
        UpdateButton();
    }

    public void UpdateButton()
    {
        if (gameData.Sound)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }
    }

    private void SoundOn()
    {
        soundImage.sprite = soundOn;
        soundImage.color = soundOnColor;
    }

    private void SoundOff()
    {
        soundImage.sprite = soundOff;
        soundImage.color = soundOffColor;
    }
}
