/*
 * Activates the flash object, whose own component plays the fade on enable.
 */
using UnityEngine;

public class FlashUI : MonoBehaviour {

    [SerializeField]
    private GameObject flash;

    public void Flash()
    {
        flash.SetActive(true);
    }

}
