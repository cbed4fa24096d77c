/*
 * Drives one target ship: it slides into place, gets pushed, loses masts and catches fire as hits
 * land, then sinks and is destroyed. The real remaining hits live in needHitsToDie. A separate
 * predictedNeedHits counts down as goals are assigned and calls RemoveTarget when it reaches zero,
 * independent of actual hits. The arrival coroutine ends with StartPush and TargetSpawned, and
 * KillTarget starts the sinking coroutine, which ends with TargetDrowned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Target : MonoBehaviour
{
    [SerializeField] private Transform targetTransform;
    [SerializeField] private Rigidbody _rigidbody;

    [SerializeField] private Transform[] ballSpawnPositions;
    [SerializeField] private Vector3 pushVector;
    [SerializeField] private float pushPowerMin = 5;
    [SerializeField] private float pushPowerMax = 10;

    private float RandomPushPower => Random.Range(pushPowerMin, pushPowerMax);

    [SerializeField] private int needHitsToDie;
    [SerializeField] private int fireHits;
    [SerializeField] private int predictedNeedHits;

    [Header("Burns")]
    [SerializeField] private GameObject burnFire1;
    [SerializeField] private GameObject burnFire2;
    [SerializeField] private GameObject burnFire3;

    [Header("Mast")]
    [SerializeField] private GameObject mast1;
    [SerializeField] private GameObject mast2;
    [SerializeField] private GameObject mast3;

    private GameData gameData;
    private GameCore gameCore;

    private Transform _transform;

    Coroutine deathCoroutine;

    public Transform[] SpawnPoints => ballSpawnPositions;
    /// <summary>
    /// Picks an index from 0 to Length-1, since the int Range excludes its upper bound. The array
    /// must not be empty.
    /// </summary>
    public Transform RandomSpawnPoint => ballSpawnPositions[Random.Range(0, ballSpawnPositions.Length)];
    /// <summary>
    /// Setting this value resets predictedNeedHits as well, keeping the goal count in step with the
    /// real hit count.
    /// </summary>
    public int NeedHitsToDie { get { return needHitsToDie; } set { needHitsToDie = value; predictedNeedHits = value; } }

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();
    }

    private void Start()
    {
        // Sixty seconds after Start the velocity is zeroed, whatever push the ship had.
        StartCoroutine(StopMovementDelayed());
    }

    IEnumerator StopMovementDelayed()
    {
        yield return new WaitForSeconds(60);
        StopMovement();
    }

    private void StartPush()
    {
        // Adds to the current velocity: pushVector scaled by a random power, 5 to 10 by default.
        _rigidbody.velocity = _rigidbody.velocity + pushVector * RandomPushPower;
    }

    private void StopMovement()
    {
        _rigidbody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Each assigned goal reserves one hit. Once the reservations cover every hit, so the predicted
    /// count is 0 or below, the target is removed from the play zone.
    /// </summary>
    public void SetAsAGoal()
    {
        predictedNeedHits--;

        if (predictedNeedHits > 0) return;
        gameData.CurrentLevel.CurrentPlayZone.RemoveTarget(this);
    }
    /// <summary>
    /// A bomb reserves all remaining hits at once.
    /// </summary>
    public void SetAsAGoalForBomb()
    {
        predictedNeedHits = 0;
        
        if (predictedNeedHits > 0) return;
        gameData.CurrentLevel.CurrentPlayZone.RemoveTarget(this);
    }

    public void ProcessHit()
    {
        // Decrements first so that BreakDown sees the remaining count; the target is killed at 0
        // or below.
        needHitsToDie--;

        BreakDown();

        if (needHitsToDie > 0) return;

        KillTarget();
    }

    public void PerfectHit()
    {
        // The fire level grows with each perfect hit, before the normal hit processing.
        fireHits++;
        Burn();

        ProcessHit();
    }

    public void BombHit()
    {
        // A bomb shows all three fires and passes the remaining hit count to gameCore.BombHitShip
        // before zeroing it. BreakDown then drops every mast that is left.
        fireHits = 3;
        Burn();

        gameCore.BombHitShip(needHitsToDie);

        needHitsToDie = 0;

        BreakDown();

        if (needHitsToDie > 0) return;

        KillTarget();
    }

    void Burn()
    {
        // Fires are cumulative: level 2 turns on the first two. Counts above 3 change nothing, and
        // fires that are already on stay on.
        switch (fireHits)
        {
            case 1:
                burnFire1.SetActive(true);
                break;
            case 2:
                burnFire1.SetActive(true);
                burnFire2.SetActive(true);
                break;
            case 3:
                burnFire1.SetActive(true);
                burnFire2.SetActive(true);
                burnFire3.SetActive(true);
                break;
            default:
                break;
        }
    }

    void BreakDown()
    {
        // Masts fall as hits run out. Example with 3 hits: after the first hit, 2 left drops
        // mast1; at 1 left mast2 drops, since mast1 is already null; at 0 mast3 drops. Nulling the
        // fields makes repeated calls no-ops, and counts above 2 or below 0 drop nothing.
        switch (needHitsToDie)
        {
            case 0:
                BreakMast(mast1);
                mast1 = null;
                BreakMast(mast2); 
                mast2 = null;
                BreakMast(mast3);
                mast3 = null;
                break;
            case 1:
                BreakMast(mast1);
                mast1 = null;
                BreakMast(mast2);
                mast2 = null;
                break;
            case 2:
                BreakMast(mast1);
                mast1 = null;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Detaches the mast and turns it into a falling physics body, flung downward and along z by
    /// gameData.RandomSign with a random spin, then destroyed 2 seconds later. The mast needs a
    /// Collider and a Rigidbody.
    /// </summary>
    void BreakMast(GameObject mast)
    {
        if (mast == null) return;

        mast.transform.parent = null;
        mast.GetComponent<Collider>().enabled = true;
        
        Rigidbody rb = mast.GetComponent<Rigidbody>();
        rb.isKinematic = false;
        rb.velocity = Vector3.down * 15 + Vector3.forward * 20 * gameData.RandomSign;
        rb.AddTorque(gameData.RandomVector * 10, ForceMode.Impulse);
        rb.useGravity = true;
        Destroy(mast, 2f);
    }
    public void KillTarget()
    {
        _rigidbody.constraints = RigidbodyConstraints.None;
        StopMovement();
        gameData.CurrentLevel.CurrentPlayZone.RemoveTarget(this);
        Instantiate(gameData.WaterSplashes, _transform.position + Vector3.up * 0.4f, Quaternion.identity);

        // The guard only prevents a second sinking coroutine; removal and the splash run on every
        // call.
        if (deathCoroutine != null) return;

        deathCoroutine = StartCoroutine(TargetDeathCoroutine());
    }

    /// <summary>
    /// Moves the ship down by TargetDownLength and tilts it around x by TargetSideRotation over
    /// TargetDeathTimer seconds. Vector3.Lerp clamps the ratio, which passes 1 on the last frame.
    /// </summary>
    IEnumerator TargetDeathCoroutine()
    {
        float t = 0;
        Vector3 startPos = _transform.position;

        Vector3 startRot = _transform.rotation.eulerAngles;

        do
        {
            t += Time.deltaTime;

            _transform.position = Vector3.Lerp(startPos, startPos + Vector3.down * gameData.TargetDownLength, t / gameData.TargetDeathTimer);
            _transform.rotation = Quaternion.Euler(Vector3.Lerp(startRot, startRot + Vector3.right * gameData.TargetSideRotation, t / gameData.TargetDeathTimer));
            yield return 0;
        } while (t < gameData.TargetDeathTimer);

        // Destroy takes effect at the end of the frame, so TargetDrowned still receives a live
        // reference.
        Destroy(this.gameObject);

        gameData.CurrentLevel.CurrentPlayZone.TargetDrowned(this);

        yield return new WaitForSeconds(0);
    }

    public void ArriveAnimation()
    {
        // Looks up GameData here as well, so the animation doesn't depend on Awake having run.
        gameData = FindObjectOfType<GameData>();
        StartCoroutine(ArrivalCoroutine());
    }

    IEnumerator ArrivalCoroutine()
    {

        _transform = this.GetComponent<Transform>();
        float t = 0;
        Vector3 shipPos = _transform.position;
        Vector3 boyPos = gameData.Boy.transform.position;
        // Lines the ship up with the player's x. Example: with pushVector (1,0,0), the ship at
        // (0,0,10) and the player at x 2, the ship slides from (-100,0,10) to (2,0,10) over
        // ArrivalTimer seconds.
        Vector3 arrivalPos = shipPos + boyPos.x * Vector3.right;
        Vector3 entryPos = _transform.position - pushVector * 100;

        do
        {
            t += Time.deltaTime;
            _transform.position = Vector3.Lerp(entryPos, arrivalPos, t/ gameData.ArrivalTimer);
            yield return 0;
        } while (t < gameData.ArrivalTimer);

        // The push is applied, and the play zone told through TargetSpawned, only after the ship
        // arrives.
        StartPush();
        gameData.CurrentLevel.CurrentPlayZone.TargetSpawned(this);
    }
}
