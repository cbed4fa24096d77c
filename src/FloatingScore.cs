/*
 * Animates a score label placed at a given position. It grows from zero to its original scale over
 * fadePause, then fades to fadeColor while moving only its Y toward the finish point's Y, and
 * destroys itself. SetScore must be called to set the text and positions and to start the
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatingScore : MonoBehaviour
{
    [SerializeField]
    private float moveSpeedMult = .01f;

    [SerializeField]
    private Color fadeColor = new Color(1, 1, 1, 0);

    [SerializeField]
    private float fadePause = 0.4f, moveUpTimer = 0.8f;

    [SerializeField]
    private Text _text;

    private RectTransform _rectTransform;
    private Vector2 finishPos, startPos;

    public void SetScore(string word, Vector3 pos, RectTransform finishPoint)
    {
        _rectTransform = GetComponent<RectTransform>();
        _text.text = word;
        _rectTransform.localPosition = pos;

        finishPos = finishPoint.localPosition;
        startPos = _rectTransform.localPosition;

        StartCoroutine(FloatingScoreAnimation());
    }

    IEnumerator FloatingScoreAnimation()
    {
        float moveSpeed = moveSpeedMult * Camera.main.pixelHeight;

        // The fade phase gets what remains of moveUpTimer: 0.8 − 0.4 = 0.4 seconds by default. If
        // moveUpTimer is not larger than fadePause, the phase ends after one frame.
        float fadeTimer = moveUpTimer - fadePause;
        float t = 0f;
        Color startColor = _text.color;

        Vector3 startScale = _rectTransform.localScale;
        do
        {
            t += Time.deltaTime;

            _rectTransform.localScale = Vector3.Lerp(Vector3.zero, startScale, t / fadePause);
            yield return 0;
        } while (t < fadePause);

        t = 0;
        do
        {
            t += Time.deltaTime;
            _text.color = Color.Lerp(startColor, fadeColor, t / fadeTimer);
            // X is kept from the current position, so only the height moves.
            _rectTransform.localPosition = new Vector2(_rectTransform.localPosition.x, Mathf.Lerp(startPos.y, finishPos.y, t/fadeTimer));
            yield return 0;
        } while (t < fadeTimer);

        Destroy(gameObject);
    }
}
