/*
 * Holds Inspector references and timer values for a continue/skip panel, and declares no behaviour
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueTabScript : MonoBehaviour
{
    [SerializeField]
    private float continueTimer, skipTimer, scaleGainTimer;

    [SerializeField]
    private GameObject continueButton, skipButton;

    [SerializeField]
    private Image continueTimerImage;
}
