/*
 * Shows or hides an onboarding panel and sets the fill of its progress image. UpdateProgress takes
 * a fraction, so 0.5 fills half.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnBoardingBar : MonoBehaviour
{
    [SerializeField] private GameObject onBoardingBarTab;

    [SerializeField] private Image progressStripe;

    public void ActivateTab()
    {
        onBoardingBarTab.SetActive(true);
    }

    public void DeactivateTab()
    {
        onBoardingBarTab.SetActive(false);
    }

    public void UpdateProgress(float percent)
    {
        progressStripe.fillAmount = percent;
    }
}
