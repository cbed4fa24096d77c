/*
 * Shows the level-passed panel and restarts its fireworks from the beginning, after requesting the
 * level_win ad; hiding also stops the fireworks.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPassedUI : MonoBehaviour 
{
	[SerializeField]
	private GameObject levelPassedTab;

	[SerializeField]
	private ParticleSystem fireWorks;

	public void ActivateTab()
	{
      Debug.Log("win");
      ADManager.Instance.OpenAd("level_win");
		fireWorks.Stop();
		levelPassedTab.SetActive(true);
		fireWorks.Play();
	}


	public void DeactivateTab()
	{
		fireWorks.Stop();
		levelPassedTab.SetActive(false);
	}
}
