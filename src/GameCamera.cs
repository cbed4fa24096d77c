/*
 * Drives a Unity camera through its gameplay phases: easing after the boy object with a trailing
 * offset, blending between start, bridge and death poses, following a ball onto the last ship and
 * then stepping back, and adding a small x/y shake when hit or missed. Public methods start
 * coroutines and keep handles to them so a new request can cancel a running one. ChangePosition
 * rewrites zModifier and yModifier, which MoveAfterBoyCoroutine reads every frame, so a pose
 * change moves the follow offset even while the camera is following. The shake offset lives in
 * playerHitVector and is only added to the position while the follow loop runs.
 */
using System.Collections;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    [SerializeField] private float levelPassedStepBackTimer = 1;
    [SerializeField] private float levelPassedStepBackDistance = 20;
    [SerializeField] private float smoothLastHitCamTimer = 0.5f;
    [SerializeField] private float distanceToStop = 5;
    [SerializeField] private Vector3 startPosition;
    [SerializeField] private Vector3 bridgePosition;
    [SerializeField] private Vector3 generalPosition;
    [SerializeField] private Vector3 ballFollowPosition;
    [SerializeField] private Transform lookAtObj;
    [SerializeField] private Vector3 startRotation;
    [SerializeField] private Vector3 bridgeRotation;
    [SerializeField] private Vector3 deathRotation;
    [SerializeField] private float rotationChangeTimer = 0.5f;
    [SerializeField] private float positionChangeTimer = 0.5f;
    /// <summary>
    /// Height and depth offset of the camera from the boy used by the follow loop; seeded from
    /// startPosition when following starts and rewritten frame by frame by ChangePosition.
    /// </summary>
    [SerializeField] private float zModifier;
    [SerializeField] private float yModifier;
    /// <summary>
    /// Boy position captured when following starts; ChangePosition measures the new offsets against
    /// it.
    /// </summary>
    [SerializeField] private Vector3 boyStartPos;
    [Header("Player Hit Shaking")]
    [SerializeField] private float playerHitTimer = 0.05f;
    [SerializeField] private int playerHitAmount = 5;
    [SerializeField] private float playerHitStrength = 0.12f;
    [Header("Miss Hit Shaking")]
    [SerializeField] private float missHitTimer = 0.05f;
    [SerializeField] private int missHitAmount = 3;
    [SerializeField] private float missHitStrength = 0.15f;

    private GameData gameData;
    private GameCore gameCore;

    private Transform _transform;
    private Camera _camera;

    private Coroutine moveAfterBoyCoroutine;
    private Coroutine stopMoveAfterBoyDelayed;
    private Coroutine playerHitCoroutine;


    /// <summary>
    /// Current shake offset, written by PlayerHitCoroutine and read by MoveAfterBoyCoroutine.
    /// </summary>
    private Vector3 playerHitVector;

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();
        _camera = GetComponent<Camera>();

        // The camera starts in the bridge pose, so the first MainRotation blend goes from the
        // bridge pose to the start pose.
        generalPosition = bridgePosition;
        _transform.position = bridgePosition + new Vector3(0, -0.17f, -3);
        _transform.rotation = Quaternion.Euler(bridgeRotation);
    }

    public void ResetPositionSmooth()
    {
        MainRotation();
    }

    public void ResetPositionHard()
    {
        // Both the follow base and the live position jump to startPosition; with the debug freeze
        // flag on, rotation is left as it is.
        _transform.position = generalPosition = startPosition;
        if (gameData.DEBUG_freezeCameraRotation) return;
        _transform.rotation = Quaternion.Euler(startRotation);
    }

    public void StartMoveAfterBoy()
    {
        // Cancels any running follow and any pending delayed stop first, so only one follow
        // coroutine moves the camera.
        StopMoveAfterBoy();
        moveAfterBoyCoroutine = StartCoroutine(MoveAfterBoyCoroutine());
    }

    public void StopMoveAfterBoy()
    {
        // A pending delayed stop is cancelled as well, so it cannot end a follow started later.
        if (stopMoveAfterBoyDelayed != null) StopCoroutine(stopMoveAfterBoyDelayed);
        if (moveAfterBoyCoroutine == null) return;
        StopCoroutine(moveAfterBoyCoroutine);
    }

    public void LastHitCam(Transform ball, Transform lastShip)
    {
        StopMoveAfterBoy();
        StartCoroutine(LastHitBallFollowCoroutine(ball, lastShip));
    }

    /// <summary>
    /// Runs in two phases. While the camera is farther than distanceToStop from the ship, it
    /// follows the ball at ballFollowPosition and looks at the ship, blending from its starting
    /// pose over smoothLastHitCamTimer and then snapping each step. After that it slides away from
    /// the ship over levelPassedStepBackTimer.
    /// </summary>
    IEnumerator LastHitBallFollowCoroutine(Transform ball, Transform lastShip)
    {
        float t = 0;
        var startPos = _transform.position;
        var startRot = _transform.rotation;
        var lookAtRot = _transform.rotation;
        Vector3 lastShipPos;
        do
        {
            // lookAtObj is only a helper here: aiming it at the ship gives the target rotation for
            // the blend.
            lookAtObj.LookAt(lastShip);
            lookAtRot = lookAtObj.rotation;

            if (t <= smoothLastHitCamTimer)
            {
                var desiredPos = Vector3.Lerp(startPos, ball.position + ballFollowPosition, t / smoothLastHitCamTimer);
                _transform.rotation = Quaternion.Lerp(startRot, lookAtRot, (t / smoothLastHitCamTimer));
                _transform.position = desiredPos;
            }
            else
            {
                _transform.LookAt(lastShip);
                _transform.position = ball.position + ballFollowPosition;
            }

            // The ship position is read before the wait, so the distance check compares against
            // where the ship was during this step.
            lastShipPos = lastShip.position;
            yield return new WaitForFixedUpdate();
            t += Time.deltaTime;
        } while (Vector3.Distance(_transform.position, lastShipPos) > distanceToStop);

        t = 0;
        startPos = _transform.position;
        // The ship-to-camera vector is not normalized, so the step back scales with the remaining
        // distance; if the camera stopped 5 units away and the distance factor is 20, it moves 100
        // units further out.
        Vector3 nextPos = (_transform.position - lastShipPos) * levelPassedStepBackDistance + _transform.position;
        
        do
        {
            t += Time.deltaTime;
            _transform.position = Vector3.Lerp(startPos, nextPos, t / levelPassedStepBackTimer);
            yield return 0;
        } while (t < levelPassedStepBackTimer);
    }

    IEnumerator MoveAfterBoyCoroutine()
    {
        var boyTranform = gameData.Boy.transform;
        boyStartPos = boyTranform.position;
        zModifier = startPosition.z;
        yModifier = startPosition.y;
        Vector3 appliedHitVector = Vector3.zero;
        while (true)
        {
            // Last frame's shake comes off first, so it never builds up in the blend.
            _transform.position -= appliedHitVector;
            // Each frame the camera keeps 92.5% of its own value and takes 7.5% from the target;
            // with the camera at x 0 and the boy at x 10, the new x is 0.75, so it closes the gap
            // gradually.
            float x = Mathf.Lerp(boyTranform.position.x, _transform.position.x, 0.925f);
            float y = Mathf.Lerp(boyTranform.position.y, _transform.position.y - yModifier, 0.925f);
            float z = Mathf.Lerp(boyTranform.position.z, _transform.position.z - zModifier, 0.925f);
            // The offsets are added back after the blend, so the boy-relative target includes
            // them, and the current shake is laid on top.
            _transform.position = new Vector3(x, y + yModifier, z + zModifier) + playerHitVector;
            appliedHitVector = playerHitVector;

            yield return 0;
        }
    }

    public void BridgeRotation()
    {
        StartCoroutine(ChangeRotation(startRotation, bridgeRotation));
        StartCoroutine(ChangePosition(gameData.Boy.transform.parent.position + startPosition,
            gameData.Boy.transform.parent.position + bridgePosition));
    }

    public void MainRotation()
    {
        StartCoroutine(ChangeRotation(bridgeRotation, startRotation));
        StartCoroutine(ChangePosition(gameData.Boy.transform.parent.position + bridgePosition,
            gameData.Boy.transform.parent.position + startPosition));
    }

    public void DeathRotation()
    {
        StartCoroutine(ChangeRotation(startRotation, deathRotation));
        // Following continues for 1.5 seconds after death before the delayed stop ends it; a
        // previous pending stop is replaced.
        if (stopMoveAfterBoyDelayed != null) StopCoroutine(stopMoveAfterBoyDelayed);
        stopMoveAfterBoyDelayed = StartCoroutine(StopMoveAfterBoyDelayed());
    }

    public void RessurrectRotation()
    {
        // Cancelling the pending stop keeps the follow running if the boy comes back within 1.5
        // seconds.
        if (stopMoveAfterBoyDelayed != null) StopCoroutine(stopMoveAfterBoyDelayed);
        StartCoroutine(ChangeRotation(deathRotation, startRotation));
        StartCoroutine(ChangePosition(_transform.position,
            gameData.Boy.transform.parent.position + startPosition));
    }

    IEnumerator StopMoveAfterBoyDelayed()
    {
        yield return new WaitForSeconds(1.5f);
        StopMoveAfterBoy();
    }

    IEnumerator ChangeRotation(Vector3 a, Vector3 b)
    {
        // With the debug freeze flag on, rotation blends do nothing.
        if (gameData.DEBUG_freezeCameraRotation) yield break;
        
        float t = 0;
        do
        {
            t += Time.deltaTime;
            // Euler angles are blended component by component, not through a quaternion;
            // Vector3.Lerp clamps, so overshoot on the final frame is harmless.
            _transform.rotation = Quaternion.Euler(Vector3.Lerp(a, b, t / rotationChangeTimer));
            yield return 0;
        } while (t < rotationChangeTimer);

        // Snaps to the exact target once time runs out.
        _transform.rotation = Quaternion.Euler(b);
    }

    IEnumerator ChangePosition(Vector3 a, Vector3 b)
    {
        float t = 0;
        do
        {
            t += Time.deltaTime;
            generalPosition = Vector3.Lerp(a, b, t / positionChangeTimer);
            // generalPosition is turned into offsets from the boy's start position, which the
            // follow loop applies on its next frame.
            zModifier = generalPosition.z - boyStartPos.z;
            yModifier = generalPosition.y - boyStartPos.y;
            yield return 0;
        } while (t < positionChangeTimer);

        generalPosition = b;
        yield return new WaitForSeconds(0);
    }

    public void PlayerHit()
    {
        // Player and miss shakes share one handle, so a new shake cancels whichever one is
        // running.
        if (playerHitCoroutine != null) StopCoroutine(playerHitCoroutine);
        playerHitCoroutine = StartCoroutine(PlayerHitCoroutine(playerHitAmount, playerHitStrength, playerHitTimer));
    }

    public void MissHit()
    {
        if (playerHitCoroutine != null) StopCoroutine(playerHitCoroutine);
        playerHitCoroutine = StartCoroutine(PlayerHitCoroutine(missHitAmount, missHitStrength, missHitTimer));
    }

    /// <summary>
    /// Moves the shake offset through amount + 1 random targets, each reached in timer seconds,
    /// then eases back to zero; with the defaults 5 and 0.05, that is six 0.05 s moves and then a
    /// 0.05 s return. Each segment starts from the current offset, so a restarted shake does not
    /// jump.
    /// </summary>
    IEnumerator PlayerHitCoroutine(int amount, float strength, float timer)
    {
        Vector3 randomVector = gameData.RandomVector.normalized * strength;
        Vector3 startVector = playerHitVector;
        // Depth is zeroed, so the shake moves the camera only sideways and up or down.
        randomVector.z = 0;
        float t = 0;
        int i = 0;
        do
        {
            t += Time.deltaTime;
            playerHitVector = Vector3.Lerp(startVector, randomVector, t / timer);
            // Once a segment is done, the next random target is picked from where the offset now
            // is.
            if (t >= timer)
            {
                randomVector = gameData.RandomVector.normalized * strength;
                randomVector.z = 0;
                startVector = playerHitVector;
                t = 0;
                i++;
            }

            yield return 0;
        } while (i <= amount);

        t = 0;
        startVector = playerHitVector;
        do
        {
            t += Time.deltaTime;
            playerHitVector = Vector3.Lerp(startVector, Vector3.zero, t / timer);
            yield return 0;
        } while (t < timer);
    }

    #region DEBUG MENU

    public void DEBUG_SetFov(float fov)
    {
        _camera.fieldOfView = fov;
    }

    public void DEBUG_SetRotation_x(float x_rot)
    {
        // Each axis setter rebuilds the rotation from the current Euler angles and replaces only
        // one component.
        _transform.rotation = Quaternion.Euler(new Vector3(x_rot, _transform.eulerAngles.y, _transform.eulerAngles.z));
    }

    public void DEBUG_SetRotation_y(float y_rot)
    {
        _transform.rotation = Quaternion.Euler(new Vector3(_transform.eulerAngles.x, y_rot, _transform.eulerAngles.z));
    }

    public void DEBUG_SetRotation_z(float z_rot)
    {
        _transform.rotation = Quaternion.Euler(_transform.eulerAngles.x, _transform.eulerAngles.y, z_rot);
    }

    public void DEBUG_SetRotation(Vector3 rot)
    {
        _transform.rotation = Quaternion.Euler(rot);
    }

    #endregion
}
