/*
 * Runs one zone's life cycle. The zone may rise from below by a fixed offset, then activates its
 * targets one by one, splits the zone's required ball count between them, and reports back as they
 * spawn and drown. targets is the working list. aliveTargets is a copy made on enable and shrunk
 * by TargetDrowned, and notSpawnedTargets is a copy shrunk by TargetSpawned. The current level in
 * GameData hears when the rise ends and when the last alive target drowns, and GameCore hears when
 * every target is in position.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayZone : MonoBehaviour
{
    [SerializeField] private Vector3 underWaterPosModifier = new Vector3(0, -24, 0);
    [SerializeField] private float moveUpTimer = 1;
    [SerializeField] private bool riseFromWater = true;

    private GameData gameData;
    private GameCore gameCore;
    private Transform _transform;
    private Vector3 startPosition;
    [SerializeField] private List<Target> targets;
    [SerializeField] private List<Target> aliveTargets;
    [SerializeField] private List<Target> notSpawnedTargets;

    public List<Target> Targets
    {
        get
        {
            return targets;
        }
    }

    public List<Target> AliveTargets
    {
        get
        {
            return aliveTargets;
        }
    }

    public Target RandomTarget
    {
        get
        {
            // Returns null for an empty list. The int Random.Range excludes the count, so the
            // index stays valid.
            if (targets.Count > 0)
            {
                return targets[Random.Range(0, targets.Count)];
            }

            return null;
        }
    }

    private void OnEnable()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();
        // Copied on every enable, so removals made by TargetDrowned in an earlier run start over.
        aliveTargets = new List<Target>(targets);

        if (riseFromWater)
        {
            startPosition = _transform.position;
            MoveUnderWater();
            MoveUpAnim();
        }
        else
        {
            SpawnTargets();
        }
    }

    private void DeactivateTargets()
    {
        foreach (var target in targets)
        {
            target.gameObject.SetActive(false);
        }
    }

    private void ActivateTargets()
    {
        foreach (var target in targets)
        {
            target.gameObject.SetActive(true);
        }
    }

    private void MoveUnderWater()
    {
        _transform.position += underWaterPosModifier;
    }

    private void MoveUpAnim()
    {
        moveUpAnimCoroutine = StartCoroutine(MoveUpAnimCoroutine());
    }

    private Coroutine moveUpAnimCoroutine;

    private System.Collections.IEnumerator MoveUpAnimCoroutine()
    {
        Vector3 underWaterPos = _transform.position;
        float t = 0;
        do
        {
            // t grows after the Lerp, so the first frame sits exactly at the under-water position;
            // the final assignment then snaps to the start in case of overshoot.
            _transform.position = Vector3.Lerp(underWaterPos, startPosition, t / moveUpTimer);
            t += Time.deltaTime;
            yield return 0;
        } while (t < moveUpTimer);
        _transform.position = startPosition;
        gameData.CurrentLevel.ZoneSpawned();
    }

    public void SpawnTargets()
    {
        // Rebuilt before spawning so that TargetSpawned can report once every target has arrived.
        notSpawnedTargets = new List<Target>(targets);
        StartCoroutine(SpawnTargetsCoroutine());
    }

    public void KillTargets()
    {
        StartCoroutine(KillTargetsCoroutine());
    }

    private System.Collections.IEnumerator KillTargetsCoroutine()
    {
        for (int iTargets = 0; iTargets < aliveTargets.Count; iTargets++)
        {
            aliveTargets[iTargets].KillTarget();
            yield return new WaitForSeconds(.2f);
        }
    }

    private System.Collections.IEnumerator SpawnTargetsCoroutine()
    {
        for (int iTargets = 0; iTargets < targets.Count; iTargets++)
        {
            Target target = targets[iTargets];
            target.gameObject.SetActive(true);
            target.ArriveAnimation();
            yield return new WaitForSeconds(.5f);
        }

        CalculateAmountOfHitsForTargetsToDie();
    }

    public void CalculateAmountOfHitsForTargetsToDie()
    {
        int hitsLeft = gameData.CurrentLevel.CurrentZoneNeedBalls;
        // An integer split that puts the remainder on the last target: 10 balls over 3 targets
        // gives 3, 3 and 4. At least one target is needed, since both the division and the last
        // index use the count.
        int hitsPerTarget = hitsLeft / targets.Count;
        for (int iTarget = 0; iTarget < targets.Count - 1; iTarget++)
        {
            targets[iTarget].NeedHitsToDie = hitsPerTarget;
            hitsLeft -= hitsPerTarget;
        }

        targets[targets.Count - 1].NeedHitsToDie = hitsLeft;
    }

    public void RemoveTarget(Target target)
    {
        // Only the working list changes, so RandomTarget and later hit splits skip this target
        // while aliveTargets still holds it.
        targets.Remove(target);
    }

    public void TargetDrowned(Target target)
    {
        aliveTargets.Remove(target);
        if (aliveTargets.Count == 0)
        {
            gameData.CurrentLevel.TargetsDrowned();
        }
    }

    public void TargetSpawned(Target target)
    {
        notSpawnedTargets.Remove(target);
        if (notSpawnedTargets.Count == 0)
        {
            gameCore.TargetsOnPosition();
        }
    }
}
