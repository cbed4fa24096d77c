/*
 * Drives the player figure and the bat attached to it. On input it shifts and turns the body
 * sideways; when staggered it is pushed back, on a stage change it slides forward to the next
 * zone, and on death it is turned loose into physics. Three timed power-ups enlarge the bat,
 * auto-spin the body at higher speed, or spawn two scaled copies of the player prefab that receive
 * every move. Each power-up timer counts only while GameData.BoyIsPlaying is true and ends through
 * GameCore.PowerUpOver. Awake captures joint springs, tolerances and part colors by index so later
 * code can restore them, and border triggers toggle the movement flags that also steer the ball
 * spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boy : MonoBehaviour
{
    [SerializeField] private bool canMoveRight = true;
    [SerializeField] private bool canMoveLeft = true;
    [SerializeField] private float resetRotaionTimer = 0.7f;
    [SerializeField] private float moveToNextZoneTimer = 1f;
    /// <summary>
    /// Local bat positions for the enlarged and normal sizes, paired with the scales below and with
    /// the stack joint anchors set in SuperBitPowerUp and SmallBitSize.
    /// </summary>
    private Vector3 bitSuperSizePosition = new Vector3(0f, 0f, 3.65f);
    private Vector3 bitStartSizePosition = new Vector3(0f, 0f, 2.104f);
    [SerializeField] private Vector3 bitSuperSizeScale = new Vector3(2f, 2f, 2f);
    [SerializeField] private Vector3 bitStartSizeScale = new Vector3(1f, 1f, 1f);
    
    [SerializeField] private Rigidbody bitRigidbody;
    [SerializeField] private Collider[] bitColliders;
    [SerializeField] private Collider bitDeathCollider;

    /// <summary>
    /// Awake refills this list from bitTransform's children, replacing any Inspector value, and its
    /// order is the index used by the two saved lists below.
    /// </summary>
    [SerializeField] private List<SpringJoint> bitJoints = new List<SpringJoint>();
    /// <summary>
    /// Starting tolerance and spring per joint, at the same index as bitJoints, read back by
    /// SmallBitSize, so these lists must keep bitJoints' length.
    /// </summary>
    private List<float> bitJointsTolerance = new List<float>();
    private List<float> bitJointsSpring = new List<float>();

    [SerializeField] private Perfect perfect;
    
    [SerializeField] private MeshRenderer[] allBoyParts;
    
    [SerializeField] private GameObject myBall;

    [Header("SuperSize")] 
    [SerializeField] private CharacterJoint stackJoint;
    [SerializeField] private Transform bitTransform;

    /// <summary>
    /// Starting color of each renderer in allBoyParts, by index; stagger tinting fades back toward
    /// these.
    /// </summary>
    private List<Color> boyPartsColors = new List<Color>();

    /// <summary>
    /// Constraints saved by FreezeBit and reapplied by UnfreezeBit, so FreezeBit must run first for
    /// the restore to mean anything.
    /// </summary>
    private RigidbodyConstraints bitConstrains;

    /// <summary>
    /// Copies spawned by SuperClonesPowerUp; MoveRight and MoveLeft pass each move on to them,
    /// skipping destroyed entries.
    /// </summary>
    private List<Boy> clones = new List<Boy>();

    public GameObject BallPrefab => myBall;

    public bool CanMoveRight
    {
        get
        {
            return canMoveRight;
        }
        set
        {
            // Clearing the flag also points the ball spawner left; setting it back to true leaves
            // the spawner as it is.
            if (!value)
            {
                gameData.BallSpawner.SpawnDirectionToLeft();
            }

            canMoveRight = value;
        }
    }

    public bool CanMoveLeft
    {
        get { return canMoveLeft; }
        set
        {
            // Mirror of CanMoveRight: blocking left movement points the spawner right.
            if (!value)
            {
                gameData.BallSpawner.SpawnDirectionToRight();
            }

            canMoveLeft = value;
        }
    }

    private GameData gameData;
    private GameCore gameCore;

    private Transform _transform;
    private Rigidbody _rigidbody;
    private Collider _collider;
    
    /// <summary>
    /// True when the last move went right; a change of direction clears velocity once, and the
    /// rotate methods use it to decide when to clear angular velocity.
    /// </summary>
    private bool moveRight;

    private Coroutine resetRotationCoroutine;
    private Coroutine moveToNextZoneCoroutine;
    private Coroutine staggerCoroutine;
    private Coroutine staggerColorCoroutine;
    private Coroutine superBitTimer;
    private Coroutine superSpinTimer;

    /// <summary>
    /// While set, input only chooses the spin direction through isRotatingRight; the spin timer
    /// rotates the body every frame at the power-up speeds.
    /// </summary>
    private bool superSpinIsOn = false;
    public bool isRotatingRight = false;

    private GameObject hurricaneParticle;

    private Coroutine superClonesTimer;

    public bool isClone;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();

        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();

        // Joints are taken from the bat hierarchy, so the serialized list only matters until Awake
        // runs.
        bitJoints = new List<SpringJoint>(bitTransform.GetComponentsInChildren<SpringJoint>());

        // Snapshot so SmallBitSize can undo the changes made by SuperBitPowerUp and SetClone.
        for (int i = 0; i < bitJoints.Count; i++)
        {
            bitJointsSpring.Add(bitJoints[i].spring);
            bitJointsTolerance.Add(bitJoints[i].tolerance);
        }
        
        SaveColors();

        // Show player for debug
        if (gameData.DEBUG_showPlayer)
        {
            return;
        }

        // Outside debug mode every mesh under this object's parent is disabled, body and bat
        // included.
        MeshRenderer[] childRenderers = transform.parent.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer childRenderer in childRenderers)
        {
            childRenderer.enabled = false;
        }
    }

    public void SuperBitPowerUp()
    {
        // The bat takes the body's local rotation before being moved and scaled.
        bitTransform.localRotation = _transform.localRotation;
            
        // With automatic setup off, the hand-set anchor below stays in place and matches the
        // enlarged bat's offset.
        stackJoint.autoConfigureConnectedAnchor = false;
        bitTransform.localPosition = bitSuperSizePosition;
        bitTransform.localScale = bitSuperSizeScale;
        stackJoint.connectedAnchor = new Vector3(0f, 0f, -1.575f);
        // Joints whose spring is exactly 500 keep their tolerance, the rest drop it to 0, and
        // every spring becomes 100; a second call therefore treats every joint as not 500.
        for (int i = 0; i < bitJoints.Count; i++)
        {
            if (bitJoints[i].spring != 500)
            {
                bitJoints[i].spring = 100;
                bitJoints[i].tolerance = 0f;
            }
            else
            {
                bitJoints[i].spring = 100;
            }
        }
        
        // Taking the power-up again restarts its full duration instead of running two timers.
        if (superBitTimer != null)
        {
            StopCoroutine(superBitTimer);
        }

        superBitTimer = StartCoroutine(SuperBitIsActiveTimer());
    }

    public void SuperSpinPowerUp()
    {
        superSpinIsOn = true;
        
        if (superSpinTimer != null)
        {
            StopCoroutine(superSpinTimer);
        }

        superSpinTimer = StartCoroutine(SuperSpinIsActiveTimer());

        // An earlier vortex effect is removed so only one follows the body.
        if (hurricaneParticle != null)
        {
            Destroy(hurricaneParticle);
        }

        // Spawned half the body's local y scale below its center and parented to it so it moves
        // along.
        hurricaneParticle = Instantiate(gameData.HurricaneVfx, _transform.position + Vector3.down * _transform.localScale.y / 2, Quaternion.identity, _transform);
    }

    public void SuperClonesPowerUp()
    {
        // With copies already active, the old set is destroyed and PowerUpOver is reported before
        // the new set starts.
        if (superClonesTimer != null)
        {
            StopCoroutine(superClonesTimer);
            SuperClonesIsOver();
        }
        
        superClonesTimer = StartCoroutine(SuperClonesIsActiveTimer());
        
        // Copies keep the current x and y but take the z of the level's current play position.
        Vector3 playPos = new Vector3(_transform.position.x, _transform.position.y,
            gameData.CurrentLevel.CurrentPlayPos.position.z);

        // A whole player prefab is created and its Boy sits in a child, so the parent is what gets
        // scaled and later destroyed; with ClonesSpawnDistance 2 the copies appear 2 units right
        // and 2 units left.
        Boy clone1 = Instantiate(gameData.CurrentPlayer, playPos +
                                                       Vector3.right * gameData.ClonesSpawnDistance, _transform.rotation).GetComponentInChildren<Boy>();

        clone1.SetClone();
        clone1.transform.parent.localScale *= gameData.ClonesScale;
        clones.Add(clone1);
        Boy clone2 = Instantiate(gameData.CurrentPlayer, playPos +
                                                         Vector3.left * gameData.ClonesSpawnDistance, _transform.rotation).GetComponentInChildren<Boy>();
        clone2.SetClone();
        clone2.transform.parent.localScale *= gameData.ClonesScale;
        clones.Add(clone2);
    }

    /// <summary>
    /// Marks a copy and softens its bat joints the same way SuperBitPowerUp does, but with its own
    /// anchor and without changing the bat's size.
    /// </summary>
    public void SetClone()
    {
        isClone = true;
        
        stackJoint.autoConfigureConnectedAnchor = false;
        stackJoint.connectedAnchor = new Vector3(0f, 0f, -1.2f);
        for (int i = 0; i < bitJoints.Count; i++)
        {
            if (bitJoints[i].spring != 500)
            {
                bitJoints[i].spring = 100;
                bitJoints[i].tolerance = 0f;
            }
            else
            {
                bitJoints[i].spring = 100;
            }
        }
    }

    public void DestroyClones()
    {
        // With no clones there is nothing to destroy. Each clone goes with its parent, meshes and
        // bat included.
        if (clones.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < clones.Count; i++)
        {
            Destroy(clones[i].transform.parent.gameObject);
        }
        clones.Clear();
    }

    /// <summary>
    /// Removes one copy after a hit, with hurt and hit sounds; when none remain the power-up ends
    /// through SuperClonesIsOver.
    /// </summary>
    public void DestroyClone(Boy clone)
    {
        gameData.AudioManager.PlayMaleHurt();
        gameData.AudioManager.PlayTargetHit();
        clones.Remove(clone);
        Destroy(clone.transform.parent.gameObject);
        if (clones.Count >= 1)
        {
            return;
        }
        
        SuperClonesIsOver();
    }

    /// <summary>
    /// Reverses SuperBitPowerUp: reports the end first, then restores bat pose, scale and anchor,
    /// and gives each joint back its spring and tolerance from Awake.
    /// </summary>
    public void SmallBitSize()
    {
        gameCore.PowerUpOver();
        
        bitTransform.localRotation = _transform.localRotation;
            
        stackJoint.autoConfigureConnectedAnchor = false;
        bitTransform.localPosition =bitStartSizePosition;
        bitTransform.localScale = bitStartSizeScale;
        stackJoint.connectedAnchor = new Vector3(0f, 0f, -1.604f);
        for (int i = 0; i < bitJoints.Count; i++)
        {
            bitJoints[i].spring = bitJointsSpring[i];
            bitJoints[i].tolerance = bitJointsTolerance[i];
        }
    }
    
    private void SuperSpinIsOver()
    {
        superSpinIsOn = false;
        
        if (hurricaneParticle != null)
        {
            Destroy(hurricaneParticle);
        }
        
        gameCore.PowerUpOver();
    }

    /// <summary>
    /// Also reached from DestroyClone, so stopping the timer here keeps it from firing later;
    /// copies Unity has already destroyed compare equal to null and are skipped.
    /// </summary>
    private void SuperClonesIsOver()
    {
        if (superClonesTimer != null)
        {
            StopCoroutine(superClonesTimer);
        }

        foreach (var clone in clones)
        {
            if (clone != null)
            {
                Destroy(clone.transform.parent.gameObject);
            }
        }
        
        clones.Clear();
        
        gameCore.PowerUpOver();
    }

    /// <summary>
    /// Used on stage change and death: PowerUpOver is reported only if copies were still listed.
    /// </summary>
    private void NextStageSuperClonesIsOver()
    {
        if (superClonesTimer != null)
        {
            StopCoroutine(superClonesTimer);
        }

        if (clones.Count <= 0)
        {
            return;
        }
        gameCore.PowerUpOver();
        foreach (var clone in clones)
        {
            if (clone != null)
            {
                Destroy(clone.transform.parent.gameObject);
            }
        }
        
        clones.Clear();
    }

    /// <summary>
    /// Time counts only on frames where BoyIsPlaying is true, so pauses extend the power-up; with
    /// PowerUpTimer 5 and two paused seconds, the bat shrinks after about seven real seconds.
    /// </summary>
    IEnumerator SuperBitIsActiveTimer()
    {
        float t = 0f;

        do
        {
            if (gameData.BoyIsPlaying)
            {
                t += Time.deltaTime;
            }

            yield return 0;
        } while (t < gameData.PowerUpTimer);

        SmallBitSize();
    }

    IEnumerator SuperClonesIsActiveTimer()
    {
        float t = 0f;

        do
        {
            if (gameData.BoyIsPlaying)
            {
                t += Time.deltaTime;
            }

            yield return 0;
        } while (t < gameData.PowerUpTimer);

        SuperClonesIsOver();

        yield return new WaitForSeconds(0f);
    }
    
    /// <summary>
    /// Besides timing, this loop turns the body every frame in the last chosen direction, even on
    /// paused frames, which is why moves only set isRotatingRight while spin is on.
    /// </summary>
    IEnumerator SuperSpinIsActiveTimer()
    {
        float t = 0f;

        do
        {
            if (gameData.BoyIsPlaying)
            {
                t += Time.deltaTime;
            }

            if (isRotatingRight)
            {
                RotateRight();
            }
            else
            {
                RotateLeft();
            }

            yield return 0;
        } while (t < gameData.PowerUpTimer);

        SuperSpinIsOver();
    }

    /// <summary>
    /// Reading material gives each renderer its own material instance, so later tint changes affect
    /// only this figure.
    /// </summary>
    private void SaveColors()
    {
        for (int i = 0; i < allBoyParts.Length; i++)
        {
            boyPartsColors.Add(allBoyParts[i].material.color);
        }
    }
    
    /// <summary>
    /// Entering a tagged border blocks movement toward it; OnTriggerExit frees it again.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        string tagName = other.gameObject.tag;
        if (tagName == "BorderLeft")
        {
            CanMoveLeft = false;
        }
        else if (tagName == "BorderRight")
        {
            CanMoveRight = false;
        }
    }
    
    private void OnTriggerExit(Collider other)
    {
        string tagName = other.gameObject.tag;
        if (tagName == "BorderLeft")
        {
            CanMoveLeft = true;
        }
        else if (tagName == "BorderRight")
        {
            CanMoveRight = true;
        }
    }

    public void MoveRight()
    {
        if (superSpinIsOn)
        {
            isRotatingRight = true;
        }
        else
        {
            RotateRight();
        }

        // Copies get the input even when this body is blocked at a border, so each checks its own
        // limits.
        foreach (var clone in clones)
        {
            if (clone != null)
            {
                clone.MoveRight();
            }
        }
        
        if (!CanMoveRight)
        {
            return;
        }

        // On a change of direction the leftover velocity is cleared so the body does not drift the
        // old way.
        if (!moveRight)
        {
            _rigidbody.velocity = Vector3.zero;
            moveRight = true;
        }

        // Per-frame shift: with BoyMoveSpeed 5 at 60 frames per second the body moves about 0.083
        // units right.
        _transform.position +=
            !superSpinIsOn
            ? Vector3.right * gameData.BoyMoveSpeed * Time.deltaTime
            : Vector3.right * gameData.BoySuperSpinPowerUpMoveSpeed * Time.deltaTime;
    }

    public void MoveLeft()
    {
        if (superSpinIsOn)
        {
            isRotatingRight = false;
        }
        else
        {
            RotateLeft();
        }
        
        foreach (var clone in clones)
        {
            if (clone != null)
            {
                clone.MoveLeft();
            }
        }
        
        if (!CanMoveLeft)
        {
            return;
        }

        if (moveRight)
        {
            _rigidbody.velocity = Vector3.zero;
            moveRight = false;
        }

        _transform.position +=
            !superSpinIsOn
                ? Vector3.left * gameData.BoyMoveSpeed * Time.deltaTime
                : Vector3.left * gameData.BoySuperSpinPowerUpMoveSpeed * Time.deltaTime;
    }

    /// <summary>
    /// Turns around the body's own up axis; angular velocity is cleared when the last move went
    /// left, so physics spin does not oppose the turn.
    /// </summary>
    private void RotateRight()
    {
        if (!moveRight)
        {
            _rigidbody.angularVelocity = Vector3.zero;
        }

        _transform.Rotate(
            !superSpinIsOn ? Vector3.up * gameData.BoyRotationSpeed * Time.deltaTime : Vector3.up * gameData.BoySuperSpinPowerUpRotationSpeed * Time.deltaTime);
        
        isRotatingRight = true;
    }
    
    private void RotateLeft()
    {
        if (moveRight)
        {
            _rigidbody.angularVelocity = Vector3.zero;
        }

        _transform.Rotate(
            !superSpinIsOn
            ? Vector3.down * gameData.BoyRotationSpeed * Time.deltaTime
            : Vector3.down * gameData.BoySuperSpinPowerUpRotationSpeed * Time.deltaTime);
        
        isRotatingRight = false;
    }

    /// <summary>
    /// Restarts both the push-back and the color flash; the running push-back is stopped first so
    /// two coroutines do not both set z.
    /// </summary>
    public void Stagger()
    {
        StopStagger();
        staggerCoroutine = StartCoroutine(StaggerCoroutine());
        StaggerColor();
    }

    public void StaggerColor()
    {
        StopStaggerColor();

        staggerColorCoroutine = StartCoroutine(StaggerColorCoroutine());
    }

    public void StopStagger()
    {
        if (staggerCoroutine == null)
        {
            return;
        }
        StopCoroutine(staggerCoroutine);
    }

    public void StopStaggerColor()
    {
        if (staggerColorCoroutine == null)
        {
            return;
        }
        StopCoroutine(staggerColorCoroutine);
    }

    IEnumerator StaggerCoroutine()
    {
        float t = 0f;
        Transform playerTransform = _transform;
        float startZ = playerTransform.position.z;
        // Each hit pushes back one share of the fall distance: BoyDistanceToFall 6 with
        // BoyBasicLifes 3 moves z back by 2 over BoyStaggerTimer seconds.
        float finishZ = playerTransform.position.z - gameData.BoyDistanceToFall / gameData.BoyBasicLifes;
        do
        {
            t += Time.deltaTime;
            playerTransform.position = new Vector3(playerTransform.position.x,
                playerTransform.position.y, Mathf.Lerp(startZ , finishZ, t / gameData.BoyStaggerTimer));
            yield return 0;
        } while (t < gameData.BoyStaggerTimer);

        _rigidbody.velocity = Vector3.zero;
    }
    
    IEnumerator StaggerColorCoroutine()
    {
        float t = 0f;

        do
        {

            t += Time.deltaTime;

            for (int i = 0; i < allBoyParts.Length; i++)
            {
                StaggerColor(t / gameData.BoyStaggerColorTimer);
            }

            yield return 0;
        } while (t < gameData.BoyStaggerColorTimer);

        StaggerColor(1f);
        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Begins from a mix of the stagger color and the saved color at BoyStaggerColorLerpPercent,
    /// then blends toward the saved color by lerp; with percent 0.5, lerp 0 gives the halfway tint
    /// and lerp 1 the saved color.
    /// </summary>
    private void StaggerColor(float lerp)
    {
        for (int i = 0; i < allBoyParts.Length; i++)
        {
            allBoyParts[i].material.color = Color.Lerp(Color.Lerp(gameData.BoyStaggerColor, boyPartsColors[i], gameData.BoyStaggerColorLerpPercent), boyPartsColors[i], lerp);
        }
    }

    /// <summary>
    /// Starts the ease back to no rotation and stops linear motion at once.
    /// </summary>
    public void ResetMovement()
    {
        resetRotationCoroutine = StartCoroutine(ResetRotationCoroutine());
        _rigidbody.velocity = Vector3.zero;
    }
    
    IEnumerator ResetRotationCoroutine()
    {
        float t = 0f;
        Vector3 startRotation = _transform.rotation.eulerAngles;

        do
        {
            t += Time.deltaTime;

            // The blend runs between rotations, so from 350 to 0 it turns the short way.
            _transform.rotation = Quaternion.Lerp(Quaternion.Euler(startRotation), Quaternion.identity, t / resetRotaionTimer);

            yield return 0;
        } while (t < resetRotaionTimer);

        _transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Ends copies and makes the body kinematic so physics does not fight the scripted slide, which
    /// changes only z.
    /// </summary>
    public void MoveToNextZone(Vector3 nextPlayPos)
    {
        NextStageSuperClonesIsOver();
        _rigidbody.isKinematic = true;
        
        moveToNextZoneCoroutine = StartCoroutine(
            MoveToNextZoneCoroutine(new Vector3(_transform.position.x, _transform.position.y, nextPlayPos.z)));
    }

    /// <summary>
    /// The ratio is read before time is added, so the first frame stays at the start; afterwards
    /// the game core is told and physics resumes.
    /// </summary>
    IEnumerator MoveToNextZoneCoroutine(Vector3 nextPos)
    {
        float t = 0f;
        Vector3 startPos = _transform.position;
        do
        {
            _transform.position = new Vector3(_transform.position.x,
                _transform.position.y, Mathf.Lerp(startPos.z, nextPos.z, t / gameData.BoyMoveToNextZoneTimer));
            t += Time.deltaTime;
            yield return 0;
        } while (t < gameData.BoyMoveToNextZoneTimer);

        _transform.position = new Vector3(_transform.position.x,
            _transform.position.y, nextPos.z);
        
        gameCore.PlayerMovedToNextStage();
        _rigidbody.isKinematic = false;
    }

    /// <summary>
    /// Moves the bat body's parent back under this object's parent, keeps only its yaw and
    /// reapplies the saved constraints.
    /// </summary>
    public void UnfreezeBit()
    {
        bitRigidbody.transform.parent.parent = gameObject.transform.parent;
        bitRigidbody.transform.rotation = Quaternion.Euler(0f, bitRigidbody.transform.rotation.eulerAngles.y, 0f);
        bitRigidbody.constraints = bitConstrains;
    }

    /// <summary>
    /// Saves the current constraints, locks every axis and parents the bat body's parent to this
    /// body so it follows rigidly.
    /// </summary>
    public void FreezeBit()
    {
        bitConstrains = bitRigidbody.constraints;
        bitRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY |
                                   RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX |
                                   RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        bitRigidbody.transform.parent.parent = gameObject.transform;
    }

    /// <summary>
    /// Ends spin and copies, flashes the tint, then hands body and bat to physics: spring and
    /// character joints are removed and the normal bat colliders swap for the death collider.
    /// </summary>
    public void DeathAnim()
    {
        if (superSpinIsOn)
        {
            StopCoroutine(superSpinTimer);
            SuperSpinIsOver();
        }
        NextStageSuperClonesIsOver();
        StaggerColor();
        _rigidbody.isKinematic = false;
        _rigidbody.useGravity = true;
        _rigidbody.constraints = RigidbodyConstraints.None;
        bitRigidbody.constraints = RigidbodyConstraints.None;
        bitRigidbody.useGravity = true;
        perfect.StopPerfectHit();
        perfect.DeactivatePerfect();
        foreach (var joint in bitRigidbody.gameObject.GetComponents<SpringJoint>())
        {
            Destroy(joint);
        }
        foreach (var bitCollider in bitColliders)
        {
            bitCollider.enabled = false;
        }
        bitDeathCollider.enabled = true;
        Destroy(GetComponentInChildren<CharacterJoint>());
        // Current velocity scaled by 100 and capped at 15, plus a backward push of length min(100,
        // BoyDeathFallBackPower); velocity (0.1, 0, 0) with power 8 gives (10, 0, -8).
        _rigidbody.velocity = (Vector3.ClampMagnitude(_rigidbody.velocity * 100, 15f) + Vector3.ClampMagnitude(Vector3.back * 100, gameData.BoyDeathFallBackPower));
        // Spin is scaled the same way but capped at 10.
        _rigidbody.angularVelocity = Vector3.ClampMagnitude(_rigidbody.angularVelocity * 100, 10f);
    }

    public void UpdatePerfect()
    {
        if (!gameData.DEBUG_showPlayer)
        {
            return;
        }
        perfect.UpdatePerfect();
    }
}
