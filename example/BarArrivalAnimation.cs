using System.Collections;
using UnityEngine;

/// <summary>
/// Stands in for the next-character bar's arrival animation: when the tab shows, the clip plays
/// for its length and its closing event calls NextCharacterBarUI.BarArrived, as in Unity.
/// </summary>
public class BarArrivalAnimation : MonoBehaviour
{
    public NextCharacterBarUI bar;
    public float length = 0.5f;

    private void OnEnable()
    {
        StartCoroutine(Arrive());
    }

    private IEnumerator Arrive()
    {
        yield return new WaitForSeconds(length);
        bar.BarArrived();
    }
}
