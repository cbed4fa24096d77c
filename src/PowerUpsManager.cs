/*
 * Decides whether a pickup spawns near the player at the start of a run or of a new stage, and
 * which of three prefabs it uses. Each public entry point first sets the shared offsets xModifier
 * and spawnYPosModifier and then calls CheckForPowerUp. SpawnPowerUp reads those offsets, so they
 * must be set before the check runs. CheckForPowerUp picks one check by cohort or level. Each
 * check rolls against spawnChance, and on a miss it advances powerUpNotSpawnedCount until a forced
 * spawn resets it.
 */
using UnityEngine;

public class PowerUpsManager : MonoBehaviour
{
    [SerializeField] private GameObject superBitPowerUp;
    [SerializeField] private GameObject superSpinPowerUp;
    [SerializeField] private GameObject clonesPowerUp;
    /// <summary>
    /// Compared with Random.value, which lies in 0..1 inclusive, so the default of 1 passes the
    /// roll on practically every call.
    /// </summary>
    [SerializeField] private float spawnChance = 1;

    /// <summary>
    /// Miss counter shared by every check. With a max of 4, consecutive misses take it 0, 1, 2, 3,
    /// 4, and the fifth miss in a row spawns anyway and resets it to 0.
    /// </summary>
    [SerializeField] private int powerUpNotSpawnedCount;
    [SerializeField] private int powerUpNotSpawnedMaxCount = 4;

    [SerializeField] private int superBitPowerUpStartSpawnLevel = 6;
    /// <summary>
    /// While true, the first check made exactly at the start level spawns unconditionally. The
    /// matching Is property clears the flag on that call, and the two other flags work the same
    /// way.
    /// </summary>
    [SerializeField] private bool superBitPowerUpFirstSpawn = true;

    [SerializeField] private int superSpinPowerUpStartSpawnLevel = 13;
    [SerializeField] private bool superSpinPowerUpFirstSpawn = true;

    [SerializeField] private int clonesPowerUpStartSpawnLevel = 18;
    [SerializeField] private bool clonesPowerUpFirstSpawn = true;
    
    [SerializeField] private int mixingPowerUps = 24;

    [SerializeField] private float spawnDistanceMin = 5f;
    [SerializeField] private float spawnDistanceMax = 10f;
    /// <summary>
    /// Returns a new random distance between the two bounds on every read.
    /// </summary>
    private float RandomSpawnDistance => Random.Range(spawnDistanceMin, spawnDistanceMax);
    [SerializeField] private float spawnYPos = .359f;
    [SerializeField] private float spawnZPosModifier = 2f;
    /// <summary>
    /// Horizontal offset added to the player's x. The entry points set it and SpawnPowerUp reads
    /// it.
    /// </summary>
    private float xModifier;
    /// <summary>
    /// Added to spawnYPos: it is 0 for start spawns and the current play zone's y for stage spawns.
    /// </summary>
    [SerializeField] private float spawnYPosModifier;

    private GameData gameData;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
    }

    public void PowerUpAfterDeath()
    {
        // Priming the counter at its max makes the next miss force a spawn, so a pickup appears
        // whenever the cohort or level allows one. Below the first start level nothing spawns.
        powerUpNotSpawnedCount = powerUpNotSpawnedMaxCount;
        CheckForStartPowerUp();
    }

    public void CheckForStartPowerUp()
    {
        spawnYPosModifier = 0;
        // Distance of 5 to 10 by default, multiplied by gameData.RandomSign.
        xModifier = RandomSpawnDistance * gameData.RandomSign;
        CheckForPowerUp();
    }

    public void CheckForNextStagePowerUp()
    {
        spawnYPosModifier = gameData.CurrentLevel.CurrentPlayZone.transform.position.y;
        // Places the pickup on the opposite side of x = 0 from the player. Example: with the
        // player at x 3 and a distance of 7, the offset is -7 and the pickup lands at x -4.
        xModifier = gameData.Boy.transform.position.x >= 0 ? -RandomSpawnDistance : RandomSpawnDistance;
        CheckForPowerUp();
    }
    private void CheckForPowerUp()
    {
        // The MixPowerUp cohort skips all level gating, so it gets random pickups even below level
        // 6.
        if (gameData.MyCohort == "MixPowerUp")
        {
            CheckForRandomPowerUp();
            return;
        }

        // The highest gate reached wins. With the defaults, levels 6-12 use super bit, 13-17 super
        // spin, 18-23 clones, and 24 and up random. Example: level 15 is below 24 and 18 but not
        // below 13, so only the super spin check runs.
        if (gameData.Level < mixingPowerUps)
        {
            if (gameData.Level < clonesPowerUpStartSpawnLevel)
            {
                if (gameData.Level < superSpinPowerUpStartSpawnLevel)
                {
                    if (gameData.Level < superBitPowerUpStartSpawnLevel)
                    {
                        return;
                    }
                    else
                    {
                        CheckForSuperBitPowerUp();
                    }
                }
                else
                {
                    CheckForSuperSpinPowerUp();
                }
            }
            else
            {
                CheckForClonesPowerUp();
            }
        }
        else
        {
            CheckForRandomPowerUp();
        }
    }

    /// <summary>
    /// Spawns on a passing roll. Otherwise it counts a miss, or spawns anyway once the counter is
    /// at its cap, and every spawn resets the counter. The spin and clones checks follow the same
    /// pattern.
    /// </summary>
    private void CheckForSuperBitPowerUp()
    {
        if (IsSuperBitPowerUp)
        {
            SpawnPowerUp(superBitPowerUp);
            powerUpNotSpawnedCount = 0;
        }
        else
        {
            if (powerUpNotSpawnedCount < powerUpNotSpawnedMaxCount)
            {
                powerUpNotSpawnedCount++;
            }
            else
            {
                SpawnPowerUp(superBitPowerUp);
                powerUpNotSpawnedCount = 0;
            }
        }
    }

    private void CheckForSuperSpinPowerUp()
    {
        if (IsSuperSpinPowerUp)
        {
            SpawnPowerUp(superSpinPowerUp);
            powerUpNotSpawnedCount = 0;
        }
        else
        {
            if (powerUpNotSpawnedCount < powerUpNotSpawnedMaxCount)
            {
                powerUpNotSpawnedCount++;
            }
            else
            {
                SpawnPowerUp(superSpinPowerUp);
                powerUpNotSpawnedCount = 0;
            }
        }
    }

    private void CheckForClonesPowerUp()
    {
        if (IsClonesPowerUp)
        {
            SpawnPowerUp(clonesPowerUp);
            powerUpNotSpawnedCount = 0;
        }
        else
        {
            if (powerUpNotSpawnedCount < powerUpNotSpawnedMaxCount)
            {
                powerUpNotSpawnedCount++;
            }
            else
            {
                SpawnPowerUp(clonesPowerUp);
                powerUpNotSpawnedCount = 0;
            }
        }
    }

    /// <summary>
    /// Uses the same roll-or-forced scheme, but picks the prefab uniformly: Random.Range(0, 3) with
    /// int arguments yields 0, 1 or 2. The strict &lt; means that with spawnChance 1 only a roll of
    /// exactly 1 misses.
    /// </summary>
    private void CheckForRandomPowerUp()
    {
        if (Random.value < spawnChance)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    SpawnPowerUp(superBitPowerUp);
                    break;
                case 1:
                    SpawnPowerUp(superSpinPowerUp);
                    break;
                case 2:
                    SpawnPowerUp(clonesPowerUp);
                    break;
            }

            powerUpNotSpawnedCount = 0;
        }
        else
        {
            if (powerUpNotSpawnedCount < powerUpNotSpawnedMaxCount)
            {
                powerUpNotSpawnedCount++;
            }
            else
            {
                switch (Random.Range(0, 3))
                {
                    case 0:
                        SpawnPowerUp(superBitPowerUp);
                        break;
                    case 1:
                        SpawnPowerUp(superSpinPowerUp);
                        break;
                    case 2:
                        SpawnPowerUp(clonesPowerUp);
                        break;
                }
                powerUpNotSpawnedCount = 0;
            }
        }
    }

    /// <summary>
    /// The pickup goes at the player's x plus xModifier, at spawnYPos plus spawnYPosModifier, and
    /// at the play position's z minus spawnZPosModifier. It is parented to the current play zone,
    /// and every spawn increments gameData.PowerUpSpawned.
    /// </summary>
    private void SpawnPowerUp(GameObject powerUp)
    {
        Vector3 spawnPos = new Vector3(gameData.Boy.transform.position.x + xModifier, spawnYPos + spawnYPosModifier,
            gameData.CurrentLevel.CurrentPlayPos.position.z - spawnZPosModifier);


        Instantiate(powerUp, spawnPos, Quaternion.identity, gameData.CurrentLevel.CurrentPlayZone.transform);
        gameData.PowerUpSpawned++;
    }


    /// <summary>
    /// Reading this property has a side effect. At exactly the start level, the first read consumes
    /// the first-spawn flag and returns true, and later reads fall back to the spawnChance roll.
    /// Below the start level it is false, and above it only the roll counts.
    /// </summary>
    private bool IsSuperBitPowerUp
    {
        get
        {
            bool shouldSpawn = false;

            if (gameData.Level >= superBitPowerUpStartSpawnLevel)
            {
                if (gameData.Level == superBitPowerUpStartSpawnLevel)
                {
                    if (superBitPowerUpFirstSpawn)
                    {
                        superBitPowerUpFirstSpawn = false;
                        shouldSpawn = true;
                    }
                    else
                    {
                        if (Random.value <= spawnChance)
                        {
                            shouldSpawn = true;
                        }
                    }

                }
                else if (Random.value <= spawnChance)
                {
                    shouldSpawn = true;
                }
            }

            return shouldSpawn;
        }
    }

    /// <summary>
    /// Same rule as IsSuperBitPowerUp, using the super spin start level and flag.
    /// </summary>
    private bool IsSuperSpinPowerUp
    {
        get
        {
            bool shouldSpawn = false;

            if (gameData.Level >= superSpinPowerUpStartSpawnLevel)
            {
                if(gameData.Level == superSpinPowerUpStartSpawnLevel)
                {
                    if (superSpinPowerUpFirstSpawn)
                    {
                        superSpinPowerUpFirstSpawn = false;
                        shouldSpawn = true;
                    }
                    else
                    {
                        if (Random.value <= spawnChance)
                        {
                            shouldSpawn = true;
                        }
                    }
                }
                else if (Random.value <= spawnChance)
                {
                    shouldSpawn = true;
                }
            }

            return shouldSpawn;
        }
    }

    /// <summary>
    /// Same rule as IsSuperBitPowerUp, using the clones start level and flag.
    /// </summary>
    private bool IsClonesPowerUp
    {
        get
        {
            bool shouldSpawn = false;

            if (gameData.Level >= clonesPowerUpStartSpawnLevel)
            {
                if(gameData.Level == clonesPowerUpStartSpawnLevel)
                {
                    if (clonesPowerUpFirstSpawn)
                    {
                        clonesPowerUpFirstSpawn = false;
                        shouldSpawn = true;
                    }
                    else
                    {
                        if (Random.value <= spawnChance)
                        {
                            shouldSpawn = true;
                        }
                    }
                }
                else if (Random.value <= spawnChance)
                {
                    shouldSpawn = true;
                }
            }

            return shouldSpawn;
        }
    }
}
