/*
 * Animates a bridge for a stage. On enable it lines up with the player's x, slides in from an
 * offset to its resting spot, then drops its two halves one after the other, playing a sound and
 * spawning coins as each lands and telling the current level after the first. RemoveBridge cancels
 * that sequence at any point, slides the bridge away from the resting spot and reports
 * BridgeRemoved when done. The resting spot, startPos, is recorded by TunePosition and shared by
 * both slides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bridge : MonoBehaviour
{
    [SerializeField] private float moveUpTimer = 1f;
    [SerializeField] private float bridgePartOneTuneTimer = 1f;
    [SerializeField] private float bridgePartTuneTunePause = 1f;
    [SerializeField] private float bridgePartTwoTuneTimer = 1f;
    [SerializeField] private float removingTimer = 1f;
    [SerializeField] private Vector3 startPosModifier;
    [SerializeField] private Vector3 removePosModifier;
    [SerializeField] private Transform bridgePartOne;
    [SerializeField] private Transform bridgePartTwo;

    private GameData gameData;
    private GameCore gameCore;

    private Transform _transform;
    
    private Vector3 startPos;
    
    private Coroutine tuneBridgeCoroutine;
    private Coroutine removingCoroutine;
    
    void OnEnable()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();

        // The NoRunner cohort or the debug flag narrows the bridge to 65% width on x.
        if (gameData.MyCohort == "NoRunner" || gameData.DEBUG_thinBridge)
        {
            _transform.localScale = new Vector3(0.65f, 1f, 1f);
        }
        // TunePosition must run first, because the entry coroutine slides toward the startPos it
        // records.
        TunePosition();
        TuneBridge();
    }

    private void TunePosition()
    {
        _transform.position = new Vector3(gameData.Boy.transform.position.x,
            _transform.position.y, _transform.position.z);

        // The resting spot is the player's x at the bridge's own height and depth; the bridge then
        // starts offset from it.
        startPos = _transform.position;

        _transform.position += startPosModifier;
    }

    private void TuneBridge()
    {
        tuneBridgeCoroutine = StartCoroutine(TuneBridgeCoroutine());
    }

    IEnumerator TuneBridgeCoroutine()
    {
        // Each new bridge picks one of two coin patterns at random.
        gameData.CoinSpawnNewPattern = Random.value > 0.5f;

        float t = 0f;
        Vector3 farPos = _transform.position;

        do
        {
            // Time is added after the yield, so the first frame shows the offset position exactly.
            _transform.position = Vector3.Lerp(farPos, startPos, t / moveUpTimer);
            yield return 0;
            t += Time.deltaTime;
        } while (t < moveUpTimer);
        
        _transform.position = startPos;

        // Bridge part one fall half
        
        t = 0f;
        Vector3 bridgePartOneStartPos = bridgePartOne.localPosition;
        // Half one slides to local x and z of zero, keeping its height, while its rotation unwinds
        // to zero.
        Vector3 bridgePartOneFinalPos = new Vector3(0f, bridgePartOneStartPos.y, 0f);
        
        Vector3 bridgePartOneStartRot = bridgePartOne.localRotation.eulerAngles;

        do
        {
            t += Time.deltaTime;
            bridgePartOne.localPosition = Vector3.Lerp(bridgePartOneStartPos, bridgePartOneFinalPos, t / bridgePartOneTuneTimer);
            bridgePartOne.localRotation = Quaternion.Euler(Vector3.Lerp(bridgePartOneStartRot, Vector3.zero, t / bridgePartOneTuneTimer));
            yield return 0;
        } while (t < bridgePartOneTuneTimer);

        bridgePartOne.localPosition = bridgePartOneFinalPos;
        bridgePartOne.localRotation = Quaternion.Euler(Vector3.zero);

        gameData.AudioManager.PlayBridgeFall();
        // The level is told once the first half lands, before the pause.
        gameData.CurrentLevel.BridgeSpawned();
        bridgePartOne.GetComponent<BridgeCoinSpawner>().SpawnCoins();

        yield return new WaitForSeconds(bridgePartTuneTunePause);
        
        // Bridge part two fall half
        
        t = 0f;
        Vector3 bridgePartTwoStartPos = bridgePartTwo.localPosition;
        Vector3 bridgePartTwoFinalPos = new Vector3(0f, bridgePartTwoStartPos.y, 0f);
        
        Vector3 bridgePartTwoStartRot = bridgePartTwo.localRotation.eulerAngles;

        do
        {
            t += Time.deltaTime;
            bridgePartTwo.localPosition = Vector3.Lerp(bridgePartTwoStartPos, bridgePartTwoFinalPos, t / bridgePartTwoTuneTimer);
            // Half two tips 90 degrees about local x from its starting rotation as it falls.
            bridgePartTwo.localRotation = Quaternion.Euler(Vector3.Lerp(bridgePartTwoStartRot, bridgePartTwoStartRot + Vector3.right * 90, t / bridgePartTwoTuneTimer));
            yield return 0;
        } while (t < bridgePartTwoTuneTimer);

        bridgePartTwo.localPosition = bridgePartTwoFinalPos;
        bridgePartTwo.localRotation = Quaternion.Euler(Vector3.zero);
        gameData.AudioManager.PlayBridgeFall();
        bridgePartTwo.GetComponent<BridgeCoinSpawner>().SpawnCoins();
        
        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Stopping the entry sequence means a bridge removed mid-fall skips any sounds and coins still
    /// to come.
    /// </summary>
    public void RemoveBridge()
    {
        if (tuneBridgeCoroutine != null)
        {
            StopCoroutine(tuneBridgeCoroutine);
        }

        if (removingCoroutine != null)
        {
            StopCoroutine(removingCoroutine);
        }
        
        removingCoroutine = StartCoroutine(RemovingCoroutine());
    }

    IEnumerator RemovingCoroutine()
    {
        float t = 0f;
        // The slide runs from the resting spot, so a repeated request ends at the same place.
        Vector3 finalPos = startPos + removePosModifier;

        do
        {
            _transform.position = Vector3.Lerp(startPos,  finalPos, t / removingTimer);
            yield return 0;
            t += Time.deltaTime;
        } while (t < removingTimer);

        // The level is told only after the slide finishes; a restart stops this coroutine before
        // it reports.
        gameData.CurrentLevel.BridgeRemoved();
    }
}
