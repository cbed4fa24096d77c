/*
 * Stores the references for a vibration toggle: two images, on and off colors, and on and off
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibrationButton : MonoBehaviour
{
    [SerializeField] private Image vibrationImage;
    [SerializeField] private Image vibrationImageColor;
    [SerializeField] private Color vibrationOnColor;
    [SerializeField] private Color vibrationOffColor;
    [SerializeField] private Sprite vibrationOn;
    [SerializeField] private Sprite vibrationOff;
}
