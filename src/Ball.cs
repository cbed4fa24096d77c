/*
 * Drives one thrown ball from its spawn until it is destroyed. At Start, flags that other code
 * sets beforehand choose whether the ball is pushed backward or aimed at the Boy. When aimed at
 * the Boy, two coroutines keep steering its direction and height every frame. OnCollisionEnter
 * routes the ball by the tag of what it hit: "Bit" deflects it into a homing flight onto a zone
 * target, "Boy" reports damage to GameCore, and the borders let it drop. The wasHitted flag, the
 * stored coroutine handles and the single shrink-and-destroy coroutine together ensure a ball
 * reacts to its first qualifying collision only.
 */
using System.Collections;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Read once in Start by CheckForStartPush; setting it after Start has run has no effect.
    /// </summary>
    [SerializeField]
    private bool pushOnStart;
    [SerializeField]
    private bool pushOnStartToPlayerPos;
    /// <summary>
    /// Length in seconds of the shrink animation in DestroyAnimCoroutine, counted after the pause
    /// given to Destroy.
    /// </summary>
    [SerializeField]
    private float destroyTimer = 0.5f;
    [SerializeField]
    private GameObject smokeParticle;
    [SerializeField]
    private GameObject targetHitParticle;
    [SerializeField]
    private GameObject perfectFire;

    /*PERFECT HIT PARAMS*/
    [SerializeField]
    private bool perfectHit = false;

    /*ANIM VARIABLES*/
    [SerializeField]
    private GameObject hitVfx;
    [SerializeField]
    private GameObject missHitVfx;
    [SerializeField]
    private TrailRenderer _trail;

    /*TEST*/
    [SerializeField]
    private GameObject body;
    [SerializeField]
    private Vector3 rotationVector = new Vector3(1, 1, 1);
    [SerializeField]
    private bool riseFromWater = true;
    [SerializeField]
    private float riseFromWaterTimer = 1.0f;
    [SerializeField]
    private float spawnHeight = -15.0f;
    [SerializeField]
    private float targetSpawnHeight = -15.0f;
    [SerializeField]
    private GameObject waterSplash;

    /*TOKEN*/
    [SerializeField]
    private GameObject notHittedToken;
    /// <summary>
    /// The token effect instance currently attached to the ball. HitVfx replaces it,
    /// BounceStrongTargetModeAfterDelay may replace it again, and DestroyAnimCoroutine shrinks
    /// whichever one is current.
    /// </summary>
    private GameObject currentToken;
    [SerializeField]
    private GameObject hittedToken;
    [SerializeField]
    private GameObject lastHitToken;

    /*LAST FIRST*/
    public bool isLastBall = false;

    /*TEST*/
    public bool wasHittedByPerfect = false;

    /*MANAGERS*/
    [SerializeField]
    private Target myTarget;
    /// <summary>
    /// Set by SequentialShot and used as the push direction in place of the aim at the Boy. It is
    /// used as given, not normalized.
    /// </summary>
    private Vector3 pushVectorInSequence;
    private bool isInSequence;
    private GameData gameData;
    private GameCore gameCore;
    private Transform _transform;
    private Collider _collider;
    public Rigidbody _rigidbody;

    /*STATE*/
    public bool wasHitted = false;
    public bool isBomb;

    /*COROUTINE*/
    private Coroutine destroyCoroutine;
    private Coroutine correctVerticalCoroutine;
    private Coroutine directionCorrectionCoroutine;
    private Coroutine activateColliderDelayed;
    /*PHYSICS STUFF*/
    Vector3 hitVelocity;
    /// <summary>
    /// Ball position recorded at the start of each collision, including ignored ones.
    /// MagnetToTarget moves the ball back here before homing begins.
    /// </summary>
    Vector3 hitPos;
    private void Awake()
    {
        // Caching runs in Awake so the references exist before Start pushes the ball and before
        // any public method touches the rigidbody.
        InitBall();
    }
    private void Start()
    {
        // The push comes before the token spawn and the torque. A ball with neither flag set keeps
        // whatever velocity it already has.
        CheckForStartPush();
        Rotate();
        if (notHittedToken != null)
        {
            // The token is parented to the ball so it follows it. It is placed at the body's
            // position, which can differ from the root.
            currentToken = Instantiate(notHittedToken, body.transform.position, Quaternion.identity, transform);
        }
    }
    //////////////////////////////////////////////////////////////////////////////////
    #region RISE
    private void RiseFromWater() {
        if (!riseFromWater) 
        {
            return;
        }
        StartCoroutine(RiseFromWaterCoroutine());
    }
    IEnumerator RiseFromWaterCoroutine()
    {
        var startPos = new Vector3(transform.position.x, spawnHeight, _transform.position.z);

        body.transform.position = startPos;
        if (waterSplash != null)
        {
            Instantiate(waterSplash, body.transform.position, Quaternion.identity);
        }
        float t = 0;
        do
        {
            t += Time.deltaTime;
            body.transform.position = Vector3.Lerp(startPos + (Vector3.forward * (_transform.position.z - startPos.z)), _transform.position, t / riseFromWaterTimer);
            yield return 0;
        } while (t < riseFromWaterTimer);
    }
    private void Rotate() 
    {
        // Each component of the random vector is scaled by rotationVector, so a zero component
        // disables spin about that axis. For example, with rotationVector (1, 0, 1) the ball never
        // spins around y.
        var randomVector = gameData.RandomVector;
        _rigidbody.AddTorque(new Vector3(randomVector.x * rotationVector.x,randomVector.y * rotationVector.y, randomVector.z * rotationVector.z) * gameData.RandomBallStartPushForce);
    }
    #endregion
    //////////////////////////////////////////////////////////////////////////////////
    #region HIT_PROCESSING
    //ПОПАДАНИЕ В КОЛЛАЙДЕР ВРАГОВ
    private void OnCollisionEnter(Collision collision)
    {
        // Recorded before the guard so that MagnetToTarget always restarts from the latest contact
        // point.
        hitPos = _transform.position;
        if (wasHitted || !gameData.boyIsAlive)
        {
            return;
        }
        switch (collision.gameObject.tag)
        {
            case "Bit":
                {
                    // A deflection by the player sends the ball to a target instead of the Boy.
                    BounceStrongTargetMode();
                    break;
                }
            case "Boy":
                {
                    // BounceWeak runs for every Boy contact, including clones and onboarding. It
                    // sets wasHitted, so the Boy can register only one contact per ball.
                    BounceWeak();

                    if (!gameData.isOnBoardingLevel) 
                    {
                        // Hitting a clone only flashes that clone; no damage is reported and no
                        // death reason is set.
                        if (collision.gameObject.GetComponent<Boy>().isClone) 
                        {
                            collision.gameObject.GetComponent<Boy>().StaggerColor();
                            break;
                        }
                        if (!isBomb) 
                        {
                            HitVfx();
                            gameCore.BoyHit();

                            // Records whether the fatal ball came from a sequence shot or a normal
                            // throw, so the death reason matches how the ball was launched.
                            if (isInSequence)
                            {
                                gameData.ReasonPlayerDied = gameData.ReasonSequenceShot;
                            }
                            else 
                            {
                                gameData.ReasonPlayerDied = gameData.ReasonNatural;
                            }
                        }
                        else 
                        {
                            // A bomb shows the target-hit particle at the body and reports a bomb
                            // hit instead of the normal hit effects.
                            if (targetHitParticle != null)
                            {
                                Instantiate(targetHitParticle, body.transform.position, Quaternion.identity);
                            }
                            gameData.ReasonPlayerDied = gameData.ReasonBomb;
                            gameCore.BombBoyHit();
                        }
                    }
                    else 
                    {
                        gameCore.BoyHitOnBoarding();
                    }
                    break;
                }
            case "BorderLeft":
                {
                    // Stopping all coroutines ends the steering toward the Boy, so gravity takes
                    // over. The ball then shrinks after 2 seconds.
                    StopAllCoroutines();
                    _rigidbody.useGravity = true;
                    Destroy(2.0f);
                    break;
                }
            case "BorderRight":
                {
                    StopAllCoroutines();
                    _rigidbody.useGravity = true;
                    Destroy(2.0f);
                    break;
                }
           
        }
    }
    private bool CheckHittedFromBack(Vector3 worldPosition) 
    {
        if(_rigidbody.velocity.z < gameData.BallDistanceToNotBeHittedFromBack) 
         {
             return true;
         }

        return false;
    }
    public void HitVfx()
    {
        // The old token is only told to stop emitting. It stays parented to the ball and
        // disappears with it.
        if (currentToken != null) 
        {
            currentToken.GetComponent<ParticleSystem>().Stop();
        }
        if (hittedToken != null) 
        {
            currentToken = Instantiate(hittedToken, body.transform.position, Quaternion.identity, transform);
        }
        // Both steering coroutines must stop here, or they would keep pulling the deflected ball
        // back toward the Boy on every frame.
        if (directionCorrectionCoroutine != null)
        {
            StopCoroutine(directionCorrectionCoroutine);
        }

        if (correctVerticalCoroutine != null)
        {
            StopCoroutine(correctVerticalCoroutine);
        }
        Instantiate(hitVfx, _transform.position, Quaternion.identity);
    }
    public void MissHitVfx()
    {
        if (currentToken != null)
        {
            currentToken.GetComponent<ParticleSystem>().Stop();
        }
        if (directionCorrectionCoroutine != null)
        {
            StopCoroutine(directionCorrectionCoroutine);
        }

        if (correctVerticalCoroutine != null)
        {
            StopCoroutine(correctVerticalCoroutine);
        }
        Instantiate(missHitVfx, _transform.position, Quaternion.identity);
    }
    /// <summary>
    /// Keeps the sideways x speed and replaces y and z with an upward, forward bounce. With a
    /// bounce force of 10, for example, the velocity becomes (vx, 5, 10). The collider is disabled,
    /// so no further contact can occur before the ball is destroyed.
    /// </summary>
    public void BounceStrong() {
        HitVfx();
        _collider.enabled = false;
        wasHitted = true;
        Destroy(2.0f);
        _rigidbody.constraints = RigidbodyConstraints.None;
        _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, 0f, 0f) + new Vector3(0, 0.5f, 1f) * gameData.RandomBallBounceForce;
    }

    public void BackHitBounce() 
    {
        wasHitted = true;
        Destroy(2.0f);
        _rigidbody.constraints = RigidbodyConstraints.None;
        _rigidbody.useGravity = true;
        // Scaling by 1000 and then clamping keeps the current direction and sets the speed to 30
        // for any velocity that is not tiny. For example, (0, 0, -2) becomes (0, 0, -30). A zero
        // velocity stays zero.
        _rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity * 1000f, 30f);
    }
    public void BounceStrongTargetMode()
    {
        // Switching to layer 14 moves the ball into another physics layer before the new flight
        // begins.
        gameObject.layer = 14;
        // Stops the steering toward the Boy so that nothing overrides the deflection velocity set
        // below.
        StopAllCoroutines();
        _rigidbody.constraints = RigidbodyConstraints.None;
        wasHitted = true;
        BounceStrongTargetModeAfterDelay();
    }
    public void BounceStrongTargetModeAfterDelay() 
    {
        // The ball is taken off the spawner's list first, so it no longer counts as an incoming
        // ball.
        gameData.BallSpawner.RemoveBall(this);
        var velocityMod = 1.0f;
        // When the zone needs only one more ball, this deflection is the last, and the ball flies
        // 1.6 times faster.
        if (gameData.CurrentLevel.CurrentZoneNeedBalls == 1)
        {
            isLastBall = true;
            velocityMod = 1.6f;
        }
        // Perfect status is decided by wasHittedByPerfect, which other code sets before the
        // deflection. PerfectHit() then arms perfectHit for ProcessHit.
        if (wasHittedByPerfect)
        {
            gameCore.PerfectHit(_transform.position);
            PerfectHit();
        }
        else 
        {
            gameCore.NotPerfectHit(_transform.position);
        }
        HitVfx();
        wasHitted = true;
        // The new direction is built per component: x is the old normalized x direction capped at
        // ±0.4, y is clamped to 0.1–0.2 and z to 0.75–1.0. The vector is then scaled up and clamped
        // to length 60, and the result is multiplied by velocityMod. For example, with velocity
        // (-3, 0, 5) the direction is (-0.4, 0.1, 1.0), giving about 60 units per second, or 96
        // for the last ball.
        _rigidbody.velocity = Vector3.ClampMagnitude(new Vector3(Vector3.ClampMagnitude((Vector3.right * _rigidbody.velocity.normalized.x), 0.4f).x, Mathf.Clamp(_rigidbody.velocity.y, 0.1f, 0.2f), Mathf.Clamp(_rigidbody.velocity.z, 0.75f, 1.0f)) * 1000f, 60f) * velocityMod;

        if (!gameData.isOnBoardingLevel)
        {
            _collider.enabled = false;
            // The homing coroutine starts right away and samples the speed set above as its
            // constant cruising speed.
            CalculateAndPushToNearestTarget();
            // A bomb that leaves the zone with no targets completes the zone immediately, because
            // it cannot reach a target.
            if (isBomb && gameData.CurrentLevel.CurrentPlayZone.Targets.Count < 1)
            {
                isLastBall = true;
                gameCore.ZonePassed();
            }
        }
        else 
        {
            // On onboarding levels there is no homing. The ball flies 1.6 times faster under
            // gravity, and its collider comes back after 0.5 seconds so it can hit things again.
            _rigidbody.velocity *= 1.6f;
            _rigidbody.useGravity = true;
            _collider.enabled = false;
            activateColliderDelayed = StartCoroutine(ActivateColliderDelayed());
        }


        if (isLastBall && gameData.CurrentLevel.isFinalZone)
        {
            if (lastHitToken != null)
            {
                currentToken = Instantiate(lastHitToken, body.transform.position, Quaternion.identity, transform);
            }
            _rigidbody.velocity *= 0.9f;
            if (myTarget != null)
            {
                gameCore.FinalHitCam(_transform, myTarget.transform);
            }
        }
    }
    IEnumerator ActivateColliderDelayed()
    {
        // The delay lets the ball leave the contact it just had before its collider can register a
        // new one.
        yield return new WaitForSeconds(0.5f);
        ActivateCollider();
    }
    void ActivateCollider() 
    {
        _rigidbody.mass = 1;
        _collider.enabled = true;
    }
    private void CalculateAndPushToNearestTarget()
    {
        // With several targets, the search starts from a random target and keeps any target whose
        // x is strictly closer to where the ball will be one second ahead, which is its position
        // plus its velocity. For example, at x 0 moving at x speed 5, a target at x 4 beats one at
        // x 10. On a tie, the earlier choice stays.
        if (gameData.CurrentLevel.CurrentPlayZone.Targets.Count > 1)
        {
            myTarget = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
            var foundTarget = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
            for (int i = 0; i < gameData.CurrentLevel.CurrentPlayZone.Targets.Count; i++)
            {
                var ballNextPos = this._transform.position + _rigidbody.velocity;
                if (Mathf.Abs(gameData.CurrentLevel.CurrentPlayZone.Targets[i].transform.position.x - ballNextPos.x) < Mathf.Abs(foundTarget.transform.position.x - ballNextPos.x)) 
                {
                    foundTarget = gameData.CurrentLevel.CurrentPlayZone.Targets[i];
                }
            }
            myTarget = foundTarget;
        }
        else if (gameData.CurrentLevel.CurrentPlayZone.Targets.Count > 0)
        {
            myTarget = gameData.CurrentLevel.CurrentPlayZone.Targets[0];
        }
        else
        {
            // With no targets left, the shrink starts at once and no new goal is chosen.
            Destroy(0f);
        }
        if (!isBomb)
        {
            if (myTarget != null)
            {
                myTarget.SetAsAGoal();
            }
        }
        else 
        {
            if (myTarget != null)
            {
                myTarget.SetAsAGoalForBomb();
            }
        }
        if (myTarget != null)
        {
            // The ball homes on a random spawn point of the chosen target, not on the target's own
            // position.
            StartCoroutine(MagnetToTarget(myTarget.RandomSpawnPoint));
        }
    }
    private void CalculateAndPushToTarget()
    {
        if (gameData.CurrentLevel.CurrentPlayZone.Targets.Count > 1)
        {
            if (gameData.Boy.isRotatingRight)
            {
                if (_transform.position.x < gameData.Boy.transform.position.x && _transform.position.z > gameData.Boy.transform.position.z)
                {
                    myTarget = CalculateLeftTarget();
                }
                else if (_transform.position.x > gameData.Boy.transform.position.x && _transform.position.z > gameData.Boy.transform.position.z)
                {
                    myTarget = CalculateLeftTarget();
                }
                else if (_transform.position.x > gameData.Boy.transform.position.x && _transform.position.z < gameData.Boy.transform.position.z)
                {
                    myTarget = CalculateMiddleTarget();
                }
                else if (_transform.position.x < gameData.Boy.transform.position.x && _transform.position.z < gameData.Boy.transform.position.z)
                {
                    myTarget = CalculateRightTarget();
                }
                else if (_transform.position.x < gameData.Boy.transform.position.x && _transform.position.z > gameData.Boy.transform.position.z)
                {
                    myTarget = CalculateRightTarget();
                }
                else
                {
                    myTarget = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
                }
            }
            else
            {
                if (_transform.position.x > gameData.Boy.transform.position.x && _transform.position.z < gameData.Boy.transform.position.z)
                {
                    myTarget = CalculateRightTarget();
                }
                else if (_transform.position.x < gameData.Boy.transform.position.x && _transform.position.z < gameData.Boy.transform.position.z)
                {
                    myTarget = CalculateLeftTarget();
                }
                else if (_transform.position.x < gameData.Boy.transform.position.x && _transform.position.z > gameData.Boy.transform.position.z)
                {
                    myTarget = CalculateLeftTarget();
                }
                else if (_transform.position.x > gameData.Boy.transform.position.x && _transform.position.z > gameData.Boy.transform.position.z)
                {
                    myTarget = CalculateMiddleTarget();
                }
                else
                {
                    myTarget = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
                }
            }
        }
        else if (gameData.CurrentLevel.CurrentPlayZone.Targets.Count > 0)
        {
            myTarget = gameData.CurrentLevel.CurrentPlayZone.Targets[0];
        }
        else
        {
            Destroy(0f);
        }
        if (!isBomb)
        {
            myTarget.SetAsAGoal();
        }
        else
        {
            myTarget.SetAsAGoalForBomb();
        }
        StartCoroutine(MagnetToTarget(myTarget.RandomSpawnPoint));
    }
    private Target CalculateRightTarget()
    {
        var _target = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
        for (int i = 0; i < gameData.CurrentLevel.CurrentPlayZone.Targets.Count; i++)
        {
            if (gameData.CurrentLevel.CurrentPlayZone.Targets[i].transform.position.x > _target.transform.position.x)
            {
                _target = gameData.CurrentLevel.CurrentPlayZone.Targets[i];
            }
        }
        return _target;
    }
    private Target CalculateLeftTarget()
    {
        var _target = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
        for (int i = 0; i < gameData.CurrentLevel.CurrentPlayZone.Targets.Count; i++)
        {
            if (gameData.CurrentLevel.CurrentPlayZone.Targets[i].transform.position.x < _target.transform.position.x)
            {
                _target = gameData.CurrentLevel.CurrentPlayZone.Targets[i];
            }
        }
        return _target;
    }
    private Target CalculateMiddleTarget()
    {
        var _target = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
        for (int i = 0; i < gameData.CurrentLevel.CurrentPlayZone.Targets.Count; i++)
        {
            if (gameData.CurrentLevel.CurrentPlayZone.Targets[i].transform.position.y < _target.transform.position.y)
            {
                _target = gameData.CurrentLevel.CurrentPlayZone.Targets[i];
            }
        }
        return _target;
    }
    IEnumerator MagnetToTarget(Transform goal) 
    {
        // A missing spawn point ends the coroutine, so the ball keeps its current velocity.
        if (goal == null) 
        {
            yield break;
        }
        _transform.position = hitPos;
        // Progress is measured along z only. startDistance is the z gap at the moment homing
        // begins.
        var startDistance = (goal.position.z - _transform.position.z);
        var startVelocity = _rigidbody.velocity.normalized;
        var magnitude = _rigidbody.velocity.magnitude;
        while (true)
        {
            var distance = (goal.position.z - _transform.position.z);
            // The hit counts once the goal is within 0.3 units ahead in z, or anywhere behind the
            // ball in z.
            if (distance <= 0.3f)
            {
                ProcessHit();
            }

            var direction = goal.position - _transform.position;
            // The blend weight falls from 1 toward 0 as the ball closes in, so the flight starts
            // along the deflection direction and turns fully toward the goal near the end. For
            // example, at half the starting z distance the direction is an even mix of the two.
            // Lerp clamps the weight to the range 0 to 1.
            var velocity = Vector3.Lerp(direction.normalized, startVelocity, distance/startDistance);
            // Scaling up and then clamping keeps the speed fixed at the deflection speed, whatever
            // the length of the blended direction.
            _rigidbody.velocity = Vector3.ClampMagnitude(velocity * 1000f, magnitude);
            yield return 0;
        }
    }
    private void ProcessHit()
    {
        // Ends the homing loop and any other coroutine on this ball before the hit is dispatched.
        StopAllCoroutines();

        // A bomb always triggers BombHit, whatever the perfect state. Otherwise perfectHit chooses
        // between the two normal hit calls.
        if (!isBomb)
        {
            if (!perfectHit)
            {
                myTarget.ProcessHit();
            }
            else
            {
                myTarget.PerfectHit();
            }
        }
        else
        {
            myTarget.BombHit();
        }
        if (isLastBall)
        {
             gameCore.LastBallHitted();
        }
        if (targetHitParticle != null)
        {
            Instantiate(targetHitParticle, body.transform.position, Quaternion.identity);
        }
        gameData.AudioManager.PlayTargetHit();
        // Destroys the ball at once, without the shrink animation used by Destroy(float).
        Destroy(gameObject);
    }
    public void PerfectHit()
    {
        perfectHit = true;
        perfectFire.SetActive(true);
    }
    /// <summary>
    /// Used when the ball strikes the Boy. The x speed is kept, while y and z become a slight
    /// downward, forward push. For example, with a weak-bounce force of 10 the velocity becomes
    /// (vx, -2, 10).
    /// </summary>
    private void BounceWeak() 
    {
        if (currentToken != null)
        {
            currentToken.GetComponent<ParticleSystem>().Stop();
        }
        // Outside onboarding the ball becomes untouchable and shrinks after 4 seconds. In
        // onboarding it stays collidable on layer 14 and is not scheduled for destruction here.
        if (!gameData.isOnBoardingLevel)
        {
            _collider.enabled = false;
            Destroy(4f);
        }
        else 
        {
            wasHitted = true;
            gameObject.layer = 14;
        }
        wasHitted = true;
        _rigidbody.useGravity = true;
        _rigidbody.constraints = RigidbodyConstraints.None;
        _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, 0f, 0f) + new Vector3(0, -0.2f, 1f) * gameData.RandomBallBounceWeakForce;
        if (directionCorrectionCoroutine != null)
        {
            StopCoroutine(directionCorrectionCoroutine);
        }

        if (correctVerticalCoroutine != null)
        {
            StopCoroutine(correctVerticalCoroutine);
        }
    }
    #endregion
    //////////////////////////////////////////////////////////////////////////////////
    #region Initialize
    private void InitBall()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();
        _collider = GetComponent<Collider>();
        _rigidbody = GetComponent<Rigidbody>();
    }
    /// <summary>
    /// StartPush, StartPushFromTarget and SequentialShot only set fields that Start reads, so they
    /// take effect only if called before the ball's Start runs.
    /// </summary>
    public void StartPush() 
    {
        pushOnStart = true;
    }
    public void StartPushFromTarget(float ballSpawnHeight) 
    {
        pushOnStartToPlayerPos = true;
        targetSpawnHeight = ballSpawnHeight;
    }
    public void SequentialShot(Vector3 shootPos) 
    {
        pushVectorInSequence = shootPos;
        isInSequence = true;
    }
    private void CheckForStartPush() 
    {
        if (pushOnStart) 
        {
            PushForward();
        }
        if (pushOnStartToPlayerPos)
        {
            // Creates a smoke puff at the launch point when the ball is aimed at the Boy.
            Instantiate(smokeParticle, _transform.position, Quaternion.identity);
            PushToPlayer();
        }
    }
    private void PushForward() 
    {
        // Adds to the current velocity instead of replacing it.
        _rigidbody.velocity = _rigidbody.velocity + ( Vector3.back  * gameData.RandomBallStartPushForce);
    }
    private void PushToPlayer() 
    {
        var direction = Vector3.zero;
        var randomVectorHorizontal = Vector3.zero;
        Vector3 pushVector;
        float mod;
        if (!isInSequence)
        {
            // Aims at the Boy, offset sideways toward the ball's own side. When the Boy's x is not
            // greater than the ball's x, the sign is +1 and the offset points toward +x. A forward
            // component along z is also added.
            direction = ((gameData.Boy.transform.position) - _transform.position);

            randomVectorHorizontal = CheckForMissHit(gameData.Boy.transform.position.x <= _transform.position.x ? 1 : -1);

            var verticalAim = Vector3.forward * gameData.BallSpawnPushVerticalOffset;

            pushVector = (direction + randomVectorHorizontal + verticalAim).normalized;

        }
        else 
        {
            pushVector = pushVectorInSequence;
        }

        // The y component is removed after normalizing, so the push is flat and its length can
        // fall slightly below 1.
        pushVector = new Vector3(pushVector.x, 0, pushVector.z);

        // Speed factor: onboarding levels use entry 0 of SpeedModifierOnEasyLevels, easy levels
        // use the entry at the current Level, and all other levels use SpeedModifierCalculated.
        // Each factor multiplies the random start-push force.
        mod = !gameData.isOnBoardingLevel ? !gameData.isEasyLevel ? gameData.RandomBallStartPushForce * gameData.SpeedModifierCalculated : gameData.RandomBallStartPushForce * gameData.SpeedModifierOnEasyLevels[gameData.Level] : gameData.RandomBallStartPushForce * gameData.SpeedModifierOnEasyLevels[0];

        _rigidbody.velocity += pushVector * mod;



        // The handles are stored so that the hit handlers can stop these two coroutines when the
        // ball is deflected or bounces.
        directionCorrectionCoroutine = StartCoroutine(SlightCorrectMoveVectorToPlayer(randomVectorHorizontal));
        correctVerticalCoroutine = StartCoroutine(CorrectVertical());
    }
    private Vector3 CheckForMissHit(int sign) 
    {
        if (gameData.isOnBoardingLevel)
        {
            // On onboarding levels the miss chance is skipped, so the ball always uses the normal
            // random width.
            return Vector3.right * gameData.BallSpawnRandomWidth * sign;
        }
        else if (Random.value <= gameData.BallSpawnMissWidthChance)
        {
            //MISS
            return Vector3.right * gameData.BallSpawnMissWidth * sign;
        }
        // Random.value falls between 0 and 1. A miss chance of 0.2, for example, gives the miss
        // offset on about one throw in five.
        return Vector3.right * gameData.BallSpawnRandomWidth * sign;
    }
    IEnumerator SlightCorrectMoveVectorToPlayer(Vector3 horizontalOffset)
    {
        // The aim direction is fixed once, at the Boy's position at launch plus the sideways
        // offset. Each frame only blends the current velocity toward it.
        var magnitude = _rigidbody.velocity.magnitude;
        var startDistance = Vector3.Distance(gameData.Boy.transform.position, _transform.position);
        var direction = ((gameData.Boy.transform.position + (horizontalOffset)) - _transform.position);

        while (true)
        {
            if (gameData.boyIsAlive)
            {
                var velocity = Vector3.Lerp(_rigidbody.velocity, direction, gameData.BallMoveDirectionCorrectionPercent).normalized;
                var distance = Vector3.Distance(gameData.Boy.transform.position, _transform.position);
                // Speed falls from the launch speed toward BallRandomNearBoySpeed as the ball
                // nears the Boy. For example, with a start distance of 20 and a current distance
                // of 5, the speed is a quarter of the way from the near speed to the launch speed.
                // The weight is clamped to the range 0 to 1.
                var speed = Mathf.Lerp(gameData.BallRandomNearBoySpeed, magnitude, distance / startDistance);
                _rigidbody.velocity = Vector3.ClampMagnitude(velocity * 1000f, speed);
            }
            else 
            {
                // Once the Boy is dead, this stops every coroutine on the ball, including the
                // height correction.
                StopAllCoroutines();
            }
            
            yield return 0;
        }
    }
    IEnumerator CorrectVertical()
    {
        var startDistance = Vector3.Distance(gameData.Boy.transform.position, _transform.position);
        var startY = _transform.position.y;
        while (true)
        {
            var distance = Vector3.Distance(gameData.Boy.transform.position, _transform.position);

            // Height moves from the launch height toward two units above the Boy as the distance
            // shrinks. The step below then caps it at the Boy's own height. For example, with a
            // start y of -1, a Boy y of 0 and half the distance covered, the lerp gives 0.5, which
            // is capped to 0.
            var targetY = Mathf.Lerp(gameData.Boy.transform.position.y + 2, startY, distance / startDistance);
            _transform.position = new Vector3(_transform.position.x, targetY, _transform.position.z);
            if (_transform.position.y > gameData.Boy.transform.position.y)
            {
                _transform.position = new Vector3(_transform.position.x, gameData.Boy.transform.position.y, _transform.position.z);
            }

            // The loop has no exit. It runs until HitVfx, MissHitVfx, BounceWeak or
            // StopAllCoroutines stops it.
            yield return 0;
        }
    }
    #endregion
    //////////////////////////////////////////////////////////////////////////////////
    #region DESTROY
    public void Destroy(float pause) 
    {
        // The collider is disabled on every call. Only the first call starts the shrink, so a
        // later call with a shorter pause does not speed it up.
        _collider.enabled = false;
        if (destroyCoroutine != null)
        {
            return;
        }
        destroyCoroutine = StartCoroutine(DestroyAnimCoroutine(pause));
    }
    IEnumerator DestroyAnimCoroutine(float pause) 
    {
        _collider.enabled = false;
        yield return new WaitForSeconds(pause);
        var t = 0f;
        Vector3 tokenStartScale = new Vector3();

        if (currentToken != null) 
        {
            tokenStartScale = currentToken.transform.localScale;
        }
        var startScale = _transform.localScale;
        // The ball scale, trail width and token scale all shrink to zero over destroyTimer
        // seconds. For example, with a destroyTimer of 0.5, each is at half size after 0.25
        // seconds.
        var trailBaseWidth = _trail.widthMultiplier;
        do
        {
            t += Time.deltaTime;
            _transform.localScale = Vector3.Lerp(startScale, Vector3.zero, t / destroyTimer);
            _trail.widthMultiplier = Mathf.Lerp(trailBaseWidth, 0.0f, t / destroyTimer);
            if (currentToken != null)
            {
                currentToken.transform.localScale = Vector3.Lerp(tokenStartScale, Vector3.zero, t / destroyTimer);
            }

            yield return 0;
        } while (t < destroyTimer);
        // Removes the whole ball once the shrink is done; the parented token goes with it.
        Destroy(this.gameObject);
    }
    #endregion
}
