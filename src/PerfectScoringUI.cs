/*
 * Spawns floating perfect words and score numbers inside a canvas panel, but only while that panel
 * is active. A new perfect label replaces any earlier one. Score labels pile up under their own
 * parent until ClearScreen or DeactivateTab destroys them all. Score spawns turn a world point
 * into a position on this canvas through the main camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerfectScoringUI : MonoBehaviour
{
    [SerializeField] private GameObject perfectTab;
    [SerializeField] private GameObject perfectPrefab;
    [SerializeField] private GameObject scorePrefab;
    [SerializeField] private Transform perfectParent;
    [SerializeField] private Transform scoreParent;
    [SerializeField] private RectTransform perfectSpawnSpot;
    [SerializeField] private RectTransform perfectFinishSpot;
    [SerializeField] private RectTransform scoreFlowFinish;
    [SerializeField] private List<string> perfectWords;
    private GameData gameData;
    private GameCore gameCore;
    private Camera _camera;
    [SerializeField] private RectTransform _rectTransform;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _camera = Camera.main;
    }

    public void ActivateTab()
    {
        perfectTab.SetActive(true);
    }

    public void DeactivateTab()
    {
        ClearScreen();
        perfectTab.SetActive(false);
    }

    public void ClearScreen()
    {
        foreach (Transform child in perfectParent)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in scoreParent)
        {
            Destroy(child.gameObject);
        }
    }

    public void SpawnFloatingPerfect(int perfectMult)
    {
        if (!perfectTab.activeSelf)
        {
            return;
        }

        // Keeps a single perfect label on screen. Destroy takes effect at the end of the frame, so
        // old and new labels coexist only until then.
        if (perfectParent.childCount > 0)
        {
            foreach (Transform child in perfectParent)
            {
                if (child != null)
                {
                    Destroy(child.gameObject);
                }
            }
        }
        GameObject perfect = Instantiate(perfectPrefab, perfectSpawnSpot.position, _rectTransform.rotation, perfectParent);
        var floatingPerfect = perfect.GetComponent<FloatingPerfect>();
        // perfectMult maps to perfectWords[perfectMult - 2], so a multiplier of 2 uses the first
        // word; past the list a random word shows with the real multiplier.
        int wordIndex = perfectMult - 2;
        if (wordIndex >= perfectWords.Count)
        {
            // The int form of Random.Range excludes the upper bound, so the pick stays within the
            // list.
            wordIndex = Random.Range(0, perfectWords.Count);
        }
        floatingPerfect.SetPerfect(perfectWords[wordIndex] + " x" + perfectMult, perfectFinishSpot);
    }

    public void SpawnFloatingScore(string score, Vector3 spawnPointWorld)
    {
        if (!perfectTab.activeSelf)
        {
            return;
        }
        Vector3 spawnPosition = WorldToCanvasPosition(spawnPointWorld);
        GameObject scoreObject = Instantiate(scorePrefab, spawnPosition, _rectTransform.rotation, scoreParent);
        var floatingScore = scoreObject.GetComponent<FloatingScore>();
        floatingScore.SetScore("+" + score, spawnPosition, scoreFlowFinish);
    }

    /// <summary>
    /// Viewport coordinates run from 0 to 1. Scaling by the canvas size and subtracting the pivot
    /// offset gives a point relative to the pivot. With size 1080×1920, pivot (0.5, 0.5) and
    /// viewport (0.5, 0.25), (540, 480) minus (540, 960) gives (0, −480), and z is dropped.
    /// </summary>
    private Vector3 WorldToCanvasPosition(Vector3 spawnPositionWorld)
    {
        Vector2 position = _camera.WorldToViewportPoint(spawnPositionWorld);
        position.x *= _rectTransform.sizeDelta.x;
        position.y *= _rectTransform.sizeDelta.y;

        position.x -= _rectTransform.sizeDelta.x * _rectTransform.pivot.x;
        position.y -= _rectTransform.sizeDelta.y * _rectTransform.pivot.y;
        return position;
    }
}
