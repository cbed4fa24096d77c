/*
 * Holds two inspector-assigned UI buttons, play and learn more, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoodooGDPRPrivacyScreen : MonoBehaviour
{
	[SerializeField] Button _playBtn; 
	[SerializeField] Button _learnMoreBtn; 
}
