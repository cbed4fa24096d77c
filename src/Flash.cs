/*
 * On each enable, fades an Image from startColor to finishColor over flashTimer seconds, then
 * deactivates the object. Each later activation, such as FlashUI.Flash, therefore replays the
 * fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Flash : MonoBehaviour {

    [SerializeField]
    private Image flash;

    [SerializeField]
    private float flashTimer = 0.3f;

    [SerializeField]
    private Color startColor, finishColor;

    private Coroutine flashCoroutine;

    IEnumerator FlashCoroutine()
    {
        float t = 0;
        flash.color = startColor;
        do
        {
            t += Time.deltaTime;

            // Color.Lerp clamps, so the last frame lands on finishColor before the object turns
            // off.
            flash.color = Color.Lerp(startColor, finishColor, t / flashTimer);

            yield return 0;
        } while (t < flashTimer);

        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (flashCoroutine != null) StopCoroutine(flashCoroutine);
        StartCoroutine(FlashCoroutine());
    }

    private void OnDisable()
    {
        if (flashCoroutine == null) return;
        StopCoroutine(flashCoroutine);
    }

}
