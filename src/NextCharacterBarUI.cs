/*
 * Drives a next-character progress panel made of a row of point bars and a counter text that
 * pulses when a bar arrives. ShowPoints must run first. It stores the bar index, the point to
 * animate and the remaining levels, shows the earlier points and picks one of two counter texts.
 * BarArrived then uses those stored values to count the text down by one, start the pulse
 * coroutine and animate the point. ActivateTab and DeactivateTab hide every bar and stop a running
 * pulse, so each showing starts clean.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NextCharacterBarUI : MonoBehaviour
{
    [SerializeField] private float needLevelsTextEnlargeModifier = 1.5f;
    [SerializeField] private float needLevelsTextAnimationTimer = 0.4f;
    [SerializeField] private GameObject nextCharacterTab;
    [SerializeField] private NextCharacterNeedLevelBar[] pointsBars;
    [SerializeField] private Text[] needWin;
    [SerializeField] private Text needWins;
    [SerializeField] private GameObject[] newCharacterInXWins;
    private Vector3 needLevelsTextDefaultScale;
    private Coroutine needLevelsTextAnimationCoroutine;
    private int whichPointToAnimate;
    private int amountOfLevelsTillNextSkin;
    private int currentPoints;

    private void Awake()
    {
        // Both counter texts share the scale read from the first one, and the tab reset and the
        // pulse both return to it.
        needLevelsTextDefaultScale = needWin[0].rectTransform.localScale;
    }

    public void ActivateTab()
    {
        ResetPoints();
        // Restores every counter text's scale so a pulse stopped midway leaves no text enlarged.
        foreach (var item in needWin)
        {
            item.rectTransform.localScale = needLevelsTextDefaultScale;
        }

        if (needLevelsTextAnimationCoroutine != null)
        {
            StopCoroutine(needLevelsTextAnimationCoroutine);
        }

        nextCharacterTab.SetActive(true);
    }

    public void BarArrived()
    {
        needWins.text = amountOfLevelsTillNextSkin.ToString();
        if (needLevelsTextAnimationCoroutine != null)
        {
            StopCoroutine(needLevelsTextAnimationCoroutine);
        }

        needLevelsTextAnimationCoroutine = StartCoroutine(NeedLevelsTextAnimationCoroutine());
        // Relies on ShowPoints having set currentPoints and whichPointToAnimate, which both
        // default to 0.
        pointsBars[currentPoints].AnimatePoint(whichPointToAnimate);
    }

    public void ShowPoints(int amountOfPoints, int pointToAnimate, int levelsTillNextSkin)
    {
        whichPointToAnimate = pointToAnimate;
        currentPoints = amountOfPoints;
        amountOfLevelsTillNextSkin = levelsTillNextSkin;

        // amountOfPoints picks the bar, so it must be a valid index into pointsBars; only points
        // before pointToAnimate turn on here.
        pointsBars[amountOfPoints].gameObject.SetActive(true);
        pointsBars[amountOfPoints].ResetPoints();
        pointsBars[amountOfPoints].ActivatePointsTill(pointToAnimate);
        // With one level left, the first text and first label show; otherwise the second pair
        // shows. needWins follows the shown text so the pulse scales it.
        if (levelsTillNextSkin == 1)
        {
            needWins = needWin[0];
            needWin[0].gameObject.SetActive(true);
            newCharacterInXWins[0].SetActive(true);
            needWin[1].gameObject.SetActive(false);
            newCharacterInXWins[1].SetActive(false);
        }
        else
        {
            needWins = needWin[1];
            needWin[1].gameObject.SetActive(true);
            newCharacterInXWins[1].SetActive(true);
            needWin[0].gameObject.SetActive(false);
            newCharacterInXWins[0].SetActive(false);
        }

        // Shows one more than the remaining count, for example 3 for levelsTillNextSkin 2.
        // BarArrived then sets 2, so the count visibly drops on arrival.
        needWins.text = (amountOfLevelsTillNextSkin + 1).ToString();
    }

    public void DeactivateTab()
    {
        if (needLevelsTextAnimationCoroutine != null)
        {
            StopCoroutine(needLevelsTextAnimationCoroutine);
        }
        nextCharacterTab.SetActive(false);
        ResetPoints();
    }

    private void ResetPoints()
    {
        foreach (var point in pointsBars)
        {
            point.ResetPoints();
            point.gameObject.SetActive(false);
        }
    }

    private IEnumerator NeedLevelsTextAnimationCoroutine()
    {
        float t = 0;
        // With default scale 1 and modifier 1.5, the text grows to 1.5 over 0.4 s and then shrinks
        // back over another 0.4 s.
        Vector3 needLevelEnlargeScale = needLevelsTextDefaultScale * needLevelsTextEnlargeModifier;
        do
        {
            t += Time.deltaTime;
            // Lerp clamps its fraction at 1, so a frame that overshoots the timer stays at the
            // enlarged scale.
            needWins.rectTransform.localScale = Vector3.Lerp(needLevelsTextDefaultScale, needLevelEnlargeScale,
                t / needLevelsTextAnimationTimer);
            yield return 0;
        } while (t < needLevelsTextAnimationTimer);

        t = 0;
        do
        {
            t += Time.deltaTime;
            needWins.rectTransform.localScale = Vector3.Lerp(needLevelEnlargeScale, needLevelsTextDefaultScale,
                t / needLevelsTextAnimationTimer);
            yield return 0;
        } while (t < needLevelsTextAnimationTimer);

        // Snaps to the exact default in case the last frame left it slightly off.
        needWins.rectTransform.localScale = needLevelsTextDefaultScale;
        yield return new WaitForSeconds(0f);
    }
}
