/*
 * Controls one row of point images. Points can be hidden and reset to their default colour and
 * scale, shown up to an index, or shown with one point started on an animation coroutine. Only one
 * point animation runs at a time, because each start or reset first stops the stored coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NextCharacterNeedLevelBar : MonoBehaviour
{
    [SerializeField] private float animationTimer = 0.3f;
    [SerializeField] private float scaleEnlargeModifier = 1.4f;
    [SerializeField] private Image[] points;
    [SerializeField] private Color pointDefaultColor;
    [SerializeField] private Color animateStartColor;
    [SerializeField] private Color animateSizeFinishColor;
    private Vector3 pointEnlargedScale;
    [SerializeField] private Vector3 pointDefaultScale;
    private Coroutine pointAnimationCoroutine;

    private void Awake()
    {
        // For example, a default scale of (1,1,1) with modifier 1.4 gives (1.4,1.4,1.4).
        pointEnlargedScale = pointDefaultScale * scaleEnlargeModifier;
    }

    public void ResetPoints()
    {
        if (pointAnimationCoroutine != null)
        {
            StopCoroutine(pointAnimationCoroutine);
        }

        foreach (var point in points)
        {
            point.transform.localScale = pointDefaultScale;
            point.color = pointDefaultColor;
            point.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows points 0 through index and animates the one at index. An index at or past the end, or
    /// below zero, changes nothing.
    /// </summary>
    public void ActivatePoints(int index)
    {
        if (index >= points.Length)
        {
            return;
        }

        for (int i = 0; i < points.Length; i++)
        {
            if (i < index)
            {
                points[i].gameObject.SetActive(true);
            }
            else if (i == index)
            {
                points[index].gameObject.SetActive(true);
                AnimatePoint(index);
                return;
            }
        }
    }

    /// <summary>
    /// Unlike ActivatePoints, shows only the points before index: index 2 shows points 0 and 1 and
    /// leaves point 2 hidden.
    /// </summary>
    public void ActivatePointsTill(int index)
    {
        if (index >= points.Length)
        {
            return;
        }

        for (int i = 0; i < points.Length; i++)
        {
            if (i < index)
            {
                points[i].gameObject.SetActive(true);
            }
        }
    }

    public void AnimatePoint(int index)
    {
        // There is no range check here, so callers must pass a valid point index.
        points[index].gameObject.SetActive(true);
        if (pointAnimationCoroutine != null)
        {
            StopCoroutine(pointAnimationCoroutine);
        }

        pointAnimationCoroutine = StartCoroutine(PointAnimationCoroutine(points[index]));
    }

    private IEnumerator PointAnimationCoroutine(Image point)
    {
        yield return new WaitForSeconds(0f);
    }
}
