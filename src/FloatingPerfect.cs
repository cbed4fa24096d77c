/*
 * Animates a praise label. SetPerfect must be called first, because it fetches the RectTransform
 * and Text, sets the text and starts the coroutine. The label flies from finishPoint to its placed
 * position while fading in and shrinking from maxSizeMult times its size. After fadePause it flies
 * back to finishPoint at half size while fading out, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatingPerfect : MonoBehaviour
{
    [SerializeField]
    private float fadeTimer = 0.4f, fadePause = 0.2f, maxSizeMult = 1.3f, sizeIncrTimer = 0.2f;
    [SerializeField]
    private Color fadeColor = new Color(1, 1, 1, 0);
    private float baseSizeMult = 1f;

    private RectTransform finishPoint;
    private RectTransform _rectTransform;
    private Text _text;

    public void SetPerfect(string word, RectTransform currentFinishPoint)
    {
        Debug.Log("wordword" + word);
        _rectTransform = GetComponent<RectTransform>();
        _text = GetComponent<Text>();

        _text.text = ChineseWord(word);

        finishPoint = currentFinishPoint;

        StartCoroutine(FloatingPerfectAnimation());
    }

    string ChineseWord(string word){
        // The text before the first 'x' is kept with its trailing space, so "NICE x2" yields "NICE
        // " and matches the first case. Any other prefix gets the default string.
        string newWord = word.Split('x')[0];
        Debug.Log("newWordnewWord" + newWord);
        if (newWord == "NICE "){
            newWord = "会心一击";
        }else if (newWord == "COOL "){
            newWord = "临危不乱";
        }
        else if (newWord == "PERFECT "){
            newWord = "完美无瑕";
        }
        else if (newWord == "WOW "){
            newWord = "全场最佳";
        }
        else{
            newWord = "完美";
        }
        return newWord;
    }

    IEnumerator FloatingPerfectAnimation()
    {
        float t = 0f;

        Vector3 baseScale = _rectTransform.localScale;
        Color baseColor = _text.color;
        Vector3 basePosition = _rectTransform.localPosition;

        _text.color = fadeColor;
        _rectTransform.localScale = baseScale * maxSizeMult;

        do
        {
            t += Time.deltaTime;

            // finishPoint.localPosition is read every frame, so the label follows the target if it
            // moves.
            _rectTransform.localPosition = Vector3.Lerp(finishPoint.localPosition, basePosition, t / sizeIncrTimer);
            _text.color = Color.Lerp(fadeColor, baseColor, t / sizeIncrTimer);
            _rectTransform.localScale = Vector3.Lerp(baseScale * maxSizeMult, baseScale, t / sizeIncrTimer);

            yield return 0;
        } while (t < sizeIncrTimer);

        yield return new WaitForSeconds(fadePause);

        _rectTransform.localScale = baseScale;

        t = 0;
        do
        {
            t += Time.deltaTime;

            _rectTransform.localPosition = Vector3.Lerp(basePosition, finishPoint.localPosition, t / fadeTimer);
            _rectTransform.localScale = Vector3.Lerp(baseScale, baseScale / 2f, t / fadeTimer);
            _text.color = Color.Lerp(baseColor, fadeColor, t / fadeTimer);

            yield return 0;
        } while (t < fadeTimer);

        Destroy(gameObject);
        yield return new WaitForSeconds(0f);
    }
}
