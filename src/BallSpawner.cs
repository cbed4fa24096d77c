/*
 * Spawns balls or bombs ahead of the player object from a per-frame coroutine started by
 * StartBallSpawning. Each time the interval elapses, it does one of three things: it places a ball
 * in a lane when target mode is off, it starts a burst of sequential shots, or it fires one shot
 * from a random target. It then recomputes the interval from GameData. Every spawned ball goes
 * into a list, so RemoveBall and the two clear methods can find it later. SpawnDirectionToLeft and
 * SpawnDirectionToRight queue edge spawns that take priority over random lane placement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallSpawner : MonoBehaviour
{
    [SerializeField]
    private Transform ballParent = null;
    [SerializeField]
    private float ballSpawnDistance = 35.0f;
    private List<Ball> balls = new List<Ball>();

    [SerializeField]
    private int ifBorderThenSpawnThisAmountToOppositeDirecton = 5;

    /// <summary>
    /// False makes the loop call SpawnBall (lane balls); true makes it shoot from targets.
    /// </summary>
    [SerializeField]
    private bool isTargetMode = true;

    //cache
    private GameData gameData = null;
    private Coroutine ballSpawningCoroutine = null;

    //temp
    private int needToSpawnLeftAmount = 0;
    private int needToSpawnRightAmount = 0;
    /// <summary>
    /// Read once from the player's y in StartBallSpawning, so later vertical movement of the player
    /// does not change the spawn height.
    /// </summary>
    private float ballSpawnHeight = 0.0f;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
    }

    public void StartBallSpawning()
    {
        // Stopping the stored coroutine first keeps repeated starts from running two spawn loops
        // at once.
        StopBallSpawning();

        ballSpawnHeight = gameData.Boy.transform.position.y;

        ballSpawningCoroutine = StartCoroutine(BallSpawningCoroutine());
    }

    public void StopBallSpawning()
    {
        // Nothing to stop before the first start.
        if (ballSpawningCoroutine == null) return;
        StopCoroutine(ballSpawningCoroutine);
    }

    public void SpawnDirectionToLeft()
    {
        needToSpawnLeftAmount = ifBorderThenSpawnThisAmountToOppositeDirecton;
    }

    public void SpawnDirectionToRight()
    {
        needToSpawnRightAmount = ifBorderThenSpawnThisAmountToOppositeDirecton;
    }

    private void SpawnBall()
    {
        Vector3 randomSpawnPos = new Vector3();

        // The left queue is checked first, so with both counters at 5, five balls appear at
        // -BallSpawnMaxWidth before any appear at +BallSpawnMaxWidth.
        if (needToSpawnLeftAmount > 0)
        {
            randomSpawnPos = new Vector3(
                gameData.Boy.transform.position.x + gameData.BallSpawnMaxWidth * -1.0f,
                ballSpawnHeight,
                gameData.Boy.transform.position.z + ballSpawnDistance);

            needToSpawnLeftAmount--;
        }
        else if (needToSpawnRightAmount > 0)
        {
            randomSpawnPos = new Vector3(
                gameData.Boy.transform.position.x + gameData.BallSpawnMaxWidth * 1.0f,
                ballSpawnHeight,
                gameData.Boy.transform.position.z + ballSpawnDistance);

            needToSpawnRightAmount--;
        }
        else
        {
            // With no queued edge spawns, the x offset is BallSpawnRandomWidth scaled by
            // GameData.RandomSign.
            randomSpawnPos = new Vector3(
                gameData.Boy.transform.position.x + gameData.BallSpawnRandomWidth * gameData.RandomSign,
                ballSpawnHeight,
                gameData.Boy.transform.position.z + ballSpawnDistance);
        }

        Ball ball = ChooseBallOrBomb(randomSpawnPos);
        // The ball is added to the list before it starts moving, so the removal methods can reach
        // it.
        balls.Add(ball);
        ball.StartPush();
    }

    private Ball ChooseBallOrBomb(Vector3 ballSpawnPos)
    {
        Ball ball = null;

        // isBombShot picks both the prefab and which spawn counter is incremented.
        if (gameData.isBombShot)
        {
            ball = Instantiate(gameData.BombPrefab, ballSpawnPos, Quaternion.identity, ballParent).GetComponent<Ball>();
            gameData.BombsSpawned++;
        }
        else
        {
            ball = Instantiate(gameData.BallPrefab, ballSpawnPos, Quaternion.identity, ballParent).GetComponent<Ball>();
            gameData.BallsSpawned++;
        }

        return ball;
    }

    public void RemoveBall(Ball ball)
    {
        balls.Remove(ball);
    }

    public void SpawnBallAtRandomTarget()
    {
        // Outside onboarding, a zone with no targets returns before the attack sound plays.
        if (!gameData.isOnBoardingLevel && gameData.CurrentLevel.CurrentPlayZone.Targets.Count <= 0) return;
        gameData.AudioManager.PlayTargetAttack();
        Ball ball= null;

        if (!gameData.isOnBoardingLevel)
        {
            if (gameData.CurrentLevel.CurrentPlayZone.RandomTarget == null) return;
            ball = ChooseBallOrBomb(gameData.CurrentLevel.CurrentPlayZone.RandomTarget.RandomSpawnPoint.position);
        }
        else
        {
            // Onboarding uses the plain ball prefab at a fixed spawn point and never a bomb.
            ball = Instantiate(gameData.BallPrefab, gameData.CurrentLevel.OnBoardingBallSpawnPoint.position, Quaternion.identity, ballParent).GetComponent<Ball>();
            gameData.BallsSpawned++;
        }

        balls.Add(ball);
        ball.StartPushFromTarget(ballSpawnHeight);
    }

    private void SequentialBallSpawn(Transform canon, Vector3 shootPos)
    {
        // Sequential shots use the regular ball prefab and do not change BallsSpawned.
        if (!gameData.isOnBoardingLevel && gameData.CurrentLevel.CurrentPlayZone.Targets.Count <= 0) return;

        gameData.AudioManager.PlayTargetAttack();

        Ball ball = Instantiate(gameData.BallPrefab, canon.position, Quaternion.identity, ballParent).GetComponent<Ball>();
        balls.Add(ball);

        ball.SequentialShot(shootPos);
        ball.StartPushFromTarget(ballSpawnHeight);
    }

    private IEnumerator BallSpawningCoroutine()
    {
        // timer starts at 0, so the first spawn fires on the first frame.
        float timer = 0.0f, t = 0.0f;

        while (true)
        {
            t += Time.deltaTime;

            if (t >= timer)
            {
                // While neither condition holds, t keeps accumulating, so a spawn fires on the
                // first frame the condition becomes true.
                if (gameData.TargetsReadyToShot || gameData.isOnBoardingLevel)
                {
                    if (!isTargetMode)
                    {
                        SpawnBall();
                    }
                    else
                    {
                        if (gameData.isSequentialShot)
                        {
                            // The burst runs as its own coroutine, so this loop keeps its schedule
                            // while the burst's balls are fired.
                            StartCoroutine(SequentialShots());
                            gameData.SequenceShotSpawned++;
                        }
                        else
                        {
                            SpawnBallAtRandomTarget();
                        }
                    }

                    // The interval is the base timer divided by a modifier; for example,
                    // BallSpawnRandomTimer 2 with RateModifierCalculated 4 gives 0.5 seconds.
                    // Onboarding uses entry 0 of the easy-level modifiers, and easy levels index
                    // that array by Level.
                    timer = gameData.isOnBoardingLevel ? gameData.BallSpawnRandomTimer / gameData.SpeedModifierOnEasyLevels[0]
                                                       : !gameData.isEasyLevel ? gameData.BallSpawnRandomTimer / gameData.RateModifierCalculated
                                                                               : gameData.BallSpawnRandomTimer / gameData.SpeedModifierOnEasyLevels[gameData.Level];

                    t = 0.0f;
                }
            }

            yield return null;
        }
    }

    private IEnumerator SequentialShots()
    {
        if (gameData.CurrentLevel.CurrentPlayZone.RandomTarget == null) yield break;
        Transform spawnPos = gameData.CurrentLevel.CurrentPlayZone.RandomTarget.RandomSpawnPoint.transform;
        // sign is -1 when the player is to the right of the spawn point. Example: player x 3,
        // spawn x 0, width 1 gives a horizontal component of 3 - 1 = 2 before normalizing.
        int sign = gameData.Boy.transform.position.x > spawnPos.position.x ? -1 : 1;

        var shootPos = (gameData.Boy.transform.position - spawnPos.position) + (Vector3.right * gameData.BallSpawnRandomWidth * sign) + (Vector3.forward * gameData.BallSpawnPushVerticalOffset);
        // One normalized direction is shared by every ball in the burst.
        shootPos = shootPos.normalized;

        float t = 0.0f;
        int ballsCount = 0;
        // The burst size is read once, so changes to it mid-burst do not alter this burst.
        int calculatedCount = gameData.SequentialShotRandomAmount;

        // The loop also ends if the spawn point's transform is destroyed.
        while (spawnPos != null)
        {
            t += Time.deltaTime;

            if (t >= gameData.SequentialShotSpawnTimer)
            {
                t = 0.0f;
                SequentialBallSpawn(spawnPos, shootPos);
                ballsCount++;
            }

            yield return 0;

            // The count is checked after the yield, so the burst ends on the frame after its last
            // ball.
            if (ballsCount >= calculatedCount) break;
        }
    }

    public void RemoveExistingBalls()
    {
        foreach( Ball ball in balls)
        {
            // Skips entries whose objects Unity has already destroyed.
            if (ball == null) continue;
            // Uses Ball's own Destroy with 0, unlike HardRemoveExistingBalls, which destroys the
            // GameObject directly.
            ball.Destroy(0);
        }

        balls.Clear();
    }

    public void HardRemoveExistingBalls()
    {
        foreach (Ball ball in balls)
        {
            if (ball == null) continue;
            Destroy(ball.gameObject);
        }

        balls.Clear();
    }
}
