/*
 * Only activates the assigned onboarding object and has no matching hide method.
 */
using UnityEngine;

public class OnBoardingUI : MonoBehaviour
{
    [SerializeField] private GameObject onBoarding;

    public void ShowOnBoarding()
    {
        onBoarding.SetActive(true);
    }
}
