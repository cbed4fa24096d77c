/*
 * Holds the game's tuning values from the inspector and turns them, together with the saved player
 * level, into per-level choices: environment prefab, ball rate and speed multipliers, character
 * skin, and random spawn rolls. Awake calls Init, which fetches the talritix object and then loads
 * saved progress into userData; every persisted property setter writes userData back through
 * talritix immediately, so talritix must exist before any such setter runs. Most derived getters
 * read Level and some read MyCohort, which can switch between fixed tables and interpolated curves
 * or pick voxel models. Several getters change state when read: the shot rolls clear one-time
 * flags, and the prefab and player lookups overwrite the debug indices.
 */
using System;
using System.Collections.Generic;
using Talritix;
using UnityEngine;

public class GameData : MonoBehaviour
{

    #region Variables

    #region Inspector Settings

    /// <summary>
    /// Not serialized; Init assigns it in Awake. Every save, load and gameplay-time query goes
    /// through it.
    /// </summary>
    private Talritix.Talritix talritix;

    /// <summary>
    /// Levels up to and including this cap count as easy (isEasyLevel). It is also the start point
    /// of the rate and speed interpolation, so levels at or below it get a multiplier of 1.
    /// </summary>
    [SerializeField] private int easyLevelCap = 5;
    [SerializeField] private int easyLevelCap2Stages = 3;
    [SerializeField] private float[] speedModifierOnEasyLevels = { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f };

    [SerializeField] [Header("Levels")] private List<GameObject> levels;
    [SerializeField] private List<GameObject> easyLevels;

    /// <summary>
    /// rateCap1 is reached at rateCap1Level and rateCap2 at rateCap2Level. These four values drive
    /// only the non-experiment branch of RateModifierCalculated.
    /// </summary>
    [SerializeField] [Header("HardnessModifiers")] private float rateCap1 = 2f;
    [SerializeField] private int rateCap1Level = 25;
    [SerializeField] private float rateCap2 = 2.5f;
    [SerializeField] private int rateCap2Level = 50;

    /// <summary>
    /// Parallel to rateABLevel: entry i applies from rateABLevel[i] up to just below rateABLevel[i
    /// + 1]. Both lists must have the same length and ascending thresholds for the step lookup to
    /// work.
    /// </summary>
    [SerializeField]
    private List<float> rateABMod = new List<float>() { 1.0f, 1.2f, 1.4f, 1.6f, 1.8f, 2.0f };

    [SerializeField]
    private List<int> rateABLevel = new List<int>() { 1, 10, 20, 30, 40, 50 };

    [SerializeField] private float speedCap = 1.5f;
    [SerializeField] private int speedCapLevel = 15;

    [SerializeField]
    private List<float> speedABMod = new List<float>() { 1.0f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };

    [SerializeField]
    private List<int> speedABLevel = new List<int>() { 1, 10, 20, 30, 40, 50 };


    /// <summary>
    /// The first read of isSequentialShot at exactly this level always returns true. All other
    /// reads at or above it roll sequentialShotChance.
    /// </summary>
    [SerializeField] [Header("Sequential shots")] private int sequentialShotsStartLevel = 15;
    /// <summary>
    /// Cleared by the first qualifying read of isSequentialShot. It is not part of the saved user
    /// data, so it resets whenever this component is created again.
    /// </summary>
    [SerializeField] private bool firstSeqeantialShot = true;
    [SerializeField] private float sequentialShotChance = 0.05f;
    [SerializeField] private int sequentialShotMinAmount = 3;
    [SerializeField] private int sequentialShotMaxAmount = 5;
    [SerializeField] private float sequentialShotSpawnTimer = 0.1f;


    [SerializeField] [Header("Characters")] private GameObject[] inGamePlayers;
    [SerializeField] private GameObject[] inGamePlayersRounded;
    /// <summary>
    /// Not serialized, so the inspector cannot change it. After the last skin unlock, CurrentPlayer
    /// waits this many levels before cycling characters and then switches every this many levels.
    /// </summary>
    private int finalLevelPeriod = 5;
    /// <summary>
    /// The lookups assume ascending order. The entry at index i unlocks skin i, and the same index
    /// selects from inGamePlayers, skins and their rounded variants, so those arrays need at least
    /// as many entries.
    /// </summary>
    [SerializeField] private int[] skinUnlockOnLevel = { 0, 1, 3, 6, 10, 15, 20, 25 };
    [SerializeField] private GameObject[] skins;
    [SerializeField] private GameObject[] skinsRounded;


    [SerializeField] [Header("Boy")] private Boy boy;
    [SerializeField] private bool boyIsPlaying = false;
    public bool boyWasKilled = false;
    public bool boyIsAlive = true;
    [SerializeField] private float boyMoveSpeed = 0.1f;
    [SerializeField] private float boyCurrentLifes = 3.0f;
    [SerializeField] private float boyBasicLifes = 3.0f;
    /// <summary>
    /// BoyBasicLifes uses this value instead of boyBasicLifes at level 1 or below.
    /// </summary>
    [SerializeField] private float boyBasicLifesLvl1 = 5.0f;
    [SerializeField] private float boyDistanceToFall = 3f;
    [SerializeField] private float boyDeathFallBackPower = 4f;
    [SerializeField] private float boyRotationSpeed = 1f;
    [SerializeField] private float boyStaggerTimer = 0.5f;
    [SerializeField] private float boyStaggerColorTimer = 0.2f;
    [SerializeField] private float boyStaggerColorLerpPercent = 0.5f;
    [SerializeField] private Color boyStaggerColor;
    [SerializeField] private float boyMoveToNextZoneTimer = 2.5f;
    [SerializeField] private float boyMoveToNextZoneTimerNoRunner = 2.5f;


    [SerializeField] [Header("Power Ups")] private PowerUpsManager powerUpsManager;
    [SerializeField] private float powerUpTimer = 10;
    [SerializeField] private float boySuperSpinPowerUpRotationSpeed = 1450f;
    [SerializeField] private float boySuperSpinPowerUpMoveSpeed = 11f;
    [SerializeField] private GameObject hurricaneVfx;

    [SerializeField] private float clonesSpawnDistance = 2.0f;
    [SerializeField] private float clonesScale = 0.8f;

    // Coins
    [SerializeField] [Header("Coins On Bridge")]
    private int spawnCoinsStraightTillLevel = 1;
    [SerializeField] private bool coinSpawnNewPattern = true;
    [SerializeField] private int coinSpawnNewPatternSectionsAmount = 4;
    [SerializeField] private int coinSpawnNewPatternXPosSectionsAmount = 3;
    [SerializeField] private int coinSpawnNewPatternSectionCoinsAmount = 3;
    [SerializeField] private int spawnAmountOnPartOfBridgeMin = 7;
    [SerializeField] private int spawnAmountOnPartOfBridgeMax = 10;
    [SerializeField] private GameObject coinPrefab;
    [SerializeField] private GameObject coinPickParticle;
    

    // Input
    [SerializeField] [Header("GameInput")] private float inputMinFingerDistanceToMove = 0.1f;

    // Bomb
    [SerializeField] [Header("Bomb")] private GameObject bombPrefab;
    [SerializeField] private int bombLevelStartSpawn = 5;
    [SerializeField] private bool firstBombSpawn = true;
    [SerializeField] private float bombSpawnChance = 0.1f;

    
    // Ball
    [SerializeField] [Header("Ball Branch")] private BallSpawner ballSpawner;

    [SerializeField] private GameObject ballPrefab;
    /// <summary>
    /// Lets the BallPrefab setter record which entry is in use and, while DEBUG_freezeBallIndex is
    /// set, lets DEBUG_ballIndex pick the prefab instead.
    /// </summary>
    [SerializeField] private List<GameObject> DEBUG_ballPrefabsList = new List<GameObject>();


    [SerializeField] private float ballDistanceToNotBeHittedFromBack = 0.5f;
    [SerializeField] private float ballSpawnMinWidth = 3f;
    [SerializeField] private float ballSpawnMaxWidth = 3f;
    [SerializeField] private float ballSpawnMissWidth = 9f;
    [SerializeField] private float ballSpawnMissWidthChance = 0.1f;
    [SerializeField] private float ballSpawnPushVerticalOffset = 1f;
    [SerializeField] private float ballMoveDirectionCorrectionPercent = 0.1f;
    [SerializeField] private float ballSpawnTimerMin = 0.3f;
    [SerializeField] private float ballSpawnTimerMax = 1.0f;
    [SerializeField] private float ballStartPushForceMin = 5f;
    [SerializeField] private float ballStartPushForceMax = 5f;
    [SerializeField] private float ballNearBoySpeedMin = 13f;
    [SerializeField] private float ballNearBoySpeedMax = 17f;
    [SerializeField] private float ballBounceForceMin = 5f;
    [SerializeField] private float ballBounceForceMax = 5f;
    [SerializeField] private float ballBounceWeakForceMin = 5f;
    [SerializeField] private float ballBounceWeakForceMax = 5f;
    [SerializeField] private float randomVectorMin = 0.5f;
    [SerializeField] private float randomVectorMax = 1f;

    [SerializeField] private AudioManager audioManager;
    [SerializeField] private VibrationManager vibrationManager;

    // Target
    [SerializeField] [Header("Target")] private bool targetsReadyToShot = false;
    [SerializeField] private float downLength = 5f;
    [SerializeField] private float sideRotation = 90f;
    [SerializeField] private float deathTimer = 1f;
    [SerializeField] private float arrivalTimer = 3f;

    [SerializeField] private GameObject waterSplashes;

    // On Boarding
    [SerializeField] [Header("OnBoarding")] private GameObject onboardingLevel;
    [SerializeField] private GameObject onboardingBall;
    [SerializeField] private float needBallsToPass = 4.0f;
    [SerializeField] private float hittedBallsInOnboarding = 0.0f;

    #endregion
    /// <summary>
    /// In-memory copy of the persisted progress. Getters read from it, and setters update it and
    /// save it straight away; until LoadUserData runs it holds UserData's defaults.
    /// </summary>
    private UserData userData = new UserData();

    //User Data
    //Update this version value every time you add a key to the UserData.cs class 
    private int USER_DATA_VERSION = 3;

    /// <summary>
    /// Makes BallsRefToPlayers return false while set.
    /// </summary>
    public bool isOnBoardingLevel = true;

    private bool continueUsed = false;

    /// <summary>
    /// Starts at 1 rather than 0 and is not saved with the user data.
    /// </summary>
    private int perfect = 1;

    /// <summary>
    /// The string "null" matches PowerUpNameNull, and the Reason* properties supply the other
    /// values this field takes.
    /// </summary>
    private string reasonPlayerDied = "null";
    private string powerUpName = "null";

    [SerializeField] [Header("ADS")]
    private float rewardedTimer = 30;

    /// <summary>
    /// Filled by MyCohort or UpdateCohort and compared against "HardnessExperiment", "Voxel" and
    /// "NoRunner" by the getters.
    /// </summary>
    [SerializeField] [Header("A/B Tests")]
    private string myCohort = string.Empty;

    /// <summary>
    /// PlayerPrefs key under which the cohort is stored across sessions.
    /// </summary>
    private string myCohortKey = "myCohortKey";
    /// <summary>
    /// Set on the first MyCohort read made while online. After that, MyCohort returns the field
    /// without checking reachability or PlayerPrefs.
    /// </summary>
    private bool myCohortChecked = false;

    // DEBUG
    public float DEBUG_ballRate = 1.0f;
    public float DEBUG_ballSpeed = 1.0f;

    public bool DEBUG_showPlayer = true;
    public bool DEBUG_showScore = true;
    public bool DEBUG_showLevelBar = true;
    public bool DEBUG_showAds = true;
    public bool DEBUG_showPerfects = true;
    public bool DEBUG_coinsOnWideBridge = true;

    public bool DEBUG_freezeCameraRotation = false;
    public bool DEBUG_freezeBoyIndex = false;
    public bool DEBUG_freezeBallIndex = false;
    public bool DEBUG_freezeEnvIndex = false;
    public bool DEBUG_freezeBallRate = false;
    public bool DEBUG_freezeBallSpeed = false;

    /// <summary>
    /// Backing fields for the DEBUG_*Index properties, whose setters wrap any value into the range
    /// of the matching list.
    /// </summary>
    private int DB_boyIndex = 0;
    private int DB_ballIndex = 0;
    private int DB_envIndex = 0;

    public bool DEBUG_godMode = false;
    public bool DEBUG_noUI = false;
    public bool DEBUG_noOnboarding = false;
    public bool DEBUG_trackFinger = false;
    public bool DEBUG_thinBridge = false;
    public bool DEBUG_voxelCharacters = false;
    public bool DEBUG_coverBackground = false;

    #endregion

    #region Data Access

    /// <summary>
    /// With DEBUG_freezeEnvIndex set, returns the frozen entry. Otherwise it derives a 1-based
    /// index from Level, wraps it into the levels list, records it in DEBUG_envIndex and returns
    /// that prefab.
    /// </summary>
    public GameObject CurrentLevelPrefab
    {
        get
        {
            // Stays 1 only on the level-40-and-up path. Below 40, counting starts at 2, so the
            // first environment entry is skipped until level 40.
            int currentIndex = 1;

            if (DEBUG_freezeEnvIndex)
            {
                return levels[DEBUG_envIndex];
            }

            if (this.Level < 40)
            {
                currentIndex = 2;
                // Raises currentIndex by one while Level - 4 > (currentIndex - 1) * 5, so each
                // environment lasts five levels. Example: Level 10 stops at currentIndex 3, so
                // levels[2].
                while (this.Level - 4 > (currentIndex - 1) * 5)
                {
                    currentIndex++;
                }
            }
            else
            {
                // From level 40 on, environments change every three levels. Example: Level 46
                // stops at currentIndex 3.
                while (this.Level - 39 > currentIndex * 3)
                {
                    currentIndex++;
                }
            }

            // Wraps the 1-based index past the end of the list. Example with four prefabs: index 6
            // becomes 2, giving levels[1].
            while (currentIndex > levels.Count)
            {
                currentIndex -= levels.Count;
            }

            // Records the chosen index so a later freeze keeps showing this environment.
            DEBUG_envIndex = currentIndex - 1;
            
            return levels[currentIndex - 1];
        }
    }

    /// <summary>
    /// Picks one easy-level prefab per level by cycling through easyLevels. Level must be at least
    /// 1, because index Level - 1 is read after wrapping.
    /// </summary>
    public GameObject CurrentEasyLevelPrefab
    {
        get
        {
            if (DEBUG_freezeEnvIndex)
            {
                return levels[DEBUG_envIndex];
            }

            // Example with three easy prefabs: level 5 wraps to 2, giving easyLevels[1].
            int currentIndex = this.Level;

            while (currentIndex > easyLevels.Count)
            {
                currentIndex -= easyLevels.Count;
            }

            return easyLevels[currentIndex - 1];
        }
    }

    public int EasyLevelCap
    {
        get { return easyLevelCap; }
    }

    public int EasyLevelCap2Stages
    {
        get { return easyLevelCap2Stages; }
    }

    public float[] SpeedModifierOnEasyLevels
    {
        get { return speedModifierOnEasyLevels; }
    }

    public bool isEasyLevel
    {
        get { return this.Level <= EasyLevelCap; }
    }

    public bool isEasyLevel2Stages
    {
        get { return this.Level <= EasyLevelCap2Stages; }
    }

    public Level CurrentLevel { get; set; }

    /// <summary>
    /// Multiplier for the ball spawn rate, chosen from a step table for the "HardnessExperiment"
    /// cohort or from a two-segment interpolation otherwise. DEBUG_freezeBallRate returns
    /// DEBUG_ballRate instead. MyCohort is read on each call, so the first online read also fixes
    /// the cohort.
    /// </summary>
    public float RateModifierCalculated
    {
        get
        {
            if (DEBUG_freezeBallRate)
            {
                return DEBUG_ballRate;
            }

            float modifier = 1f;

            if (MyCohort == "HardnessExperiment")
            {
                // Levels at or past the last threshold skip the search and take the last modifier.
                // With defaults, level 50 or higher gives 2.0.
                if (this.Level < rateABLevel[rateABLevel.Count - 1])
                {
                    // Finds the first threshold above Level and uses the modifier before it.
                    // Example: level 25 first falls below rateABLevel[3] = 30, giving rateABMod[2]
                    // = 1.4. The loop starts at 1, so levels below 10 get rateABMod[0].
                    for (int i = 1; i < rateABLevel.Count; i++)
                    {
                        if (this.Level < rateABLevel[i])
                        {
                            modifier = rateABMod[i - 1];
                            break;
                        }
                    }
                }
                else
                {
                    modifier = rateABMod[rateABMod.Count - 1];
                }
            }
            else
            {
                // Mathf.Lerp clamps t to 0..1, so levels at or below easyLevelCap give 1. The
                // double casts avoid integer division. Examples with defaults: level 15 gives t =
                // 10/20 and 1.5; level 35 gives Lerp(2, 2.5, 0.4) = 2.2; level 50 and up give 2.5.
                modifier = this.Level >= rateCap1Level
                    ? (this.Level >= rateCap2Level ? rateCap2 : Mathf.Lerp(rateCap1, rateCap2,
                        (float)(((double)this.Level - rateCap1Level) / ((double)rateCap2Level - rateCap1Level))))
                    : Mathf.Lerp(modifier, rateCap1,
                        (float)(((double)this.Level - easyLevelCap) / ((double)rateCap1Level - easyLevelCap)));
            }

            return modifier;
        }
    }


    /// <summary>
    /// Multiplier for ball speed, built the same way as RateModifierCalculated but with a single
    /// interpolation segment up to speedCapLevel.
    /// </summary>
    public float SpeedModifierCalculated
    {
        get
        {
            if (DEBUG_freezeBallSpeed)
            {
                return DEBUG_ballSpeed;
            }

            float modifier = 1f;

            // Example with defaults: level 12 first falls below speedABLevel[2] = 20, giving
            // speedABMod[1] = 1.1.
            if (MyCohort == "HardnessExperiment")
            {
                if (this.Level < speedABLevel[speedABLevel.Count - 1])
                {
                    for (int i = 1; i < speedABLevel.Count; i++)
                    {
                        if (this.Level < speedABLevel[i])
                        {
                            modifier = speedABMod[i - 1];
                            break;
                        }
                    }
                }
                else
                {
                    modifier = speedABMod[speedABMod.Count - 1];
                }
            }
            else
            {
                // Example: level 10 gives t = (10 - 5) / (15 - 5) = 0.5, so Lerp(1, 1.5, 0.5) =
                // 1.25. Level 15 and above give 1.5.
                modifier = this.Level >= speedCapLevel
                    ? speedCap
                    : Mathf.Lerp(modifier, speedCap, (float)(((double)this.Level - easyLevelCap) / ((double)speedCapLevel - easyLevelCap)));
            }

            return modifier;
        }
    }

    /// <summary>
    /// Each read is a fresh decision: it may consume a random roll and, at the start level, clear
    /// firstSeqeantialShot. Callers should read it once per shot.
    /// </summary>
    public bool isSequentialShot
    {
        get
        {
            bool result = false;

            if (this.Level >= sequentialShotsStartLevel)
            {
                // At exactly the start level, the first read returns true without a roll. Later
                // reads at that level fall back to the chance roll.
                if (this.Level == sequentialShotsStartLevel)
                {
                    if (firstSeqeantialShot)
                    {
                        firstSeqeantialShot = false;
                        result = true;
                    }
                    else if (UnityEngine.Random.value <= sequentialShotChance)
                    {
                        result = true;
                    }
                }
                else if (UnityEngine.Random.value <= sequentialShotChance)
                {
                    result = true;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so the + 1 makes
    /// sequentialShotMaxAmount reachable. Defaults give 3, 4 or 5.
    /// </summary>
    public int SequentialShotRandomAmount
    {
        get
        {
            return UnityEngine.Random.Range(sequentialShotMinAmount, sequentialShotMaxAmount + 1);
        }
    }

    public float SequentialShotSpawnTimer
    {
        get { return sequentialShotSpawnTimer; }
    }

    /// <summary>
    /// Returns the character model for the current level. Below the cycle start, the index is the
    /// last skin whose unlock level plus one has been reached. After that, the index advances
    /// through inGamePlayers every finalLevelPeriod levels and wraps around.
    /// </summary>
    public GameObject CurrentPlayer
    {
        get
        {
            int playerID = 0;

            if (DEBUG_freezeBoyIndex)
            {
                playerID = DEBUG_boyIndex;
            }
            else
            {

                // With defaults the bound is 25 + 5 + 1 = 31, so levels 1 to 30 use the unlock
                // table.
                if (this.Level < skinUnlockOnLevel[skinUnlockOnLevel.Length - 1] + finalLevelPeriod + 1)
                {
                    // Keeps the last match, so with ascending thresholds it is the highest
                    // unlocked skin. Example: level 7 reaches 6 + 1 but not 10 + 1, giving index
                    // 3. Level 1 reaches 0 + 1, giving index 0.
                    for (int i = 0; i < skinUnlockOnLevel.Length; i++)
                    {
                        if (this.Level >= skinUnlockOnLevel[i] + 1)
                            playerID = i;
                    }
                }
                else
                {
                    // The counter starts at Level - 30 with defaults and adds one character per
                    // full period beyond the first. Example: levels 31 to 35 give 0, level 36
                    // gives 1 and level 41 gives 2.
                    for (int i = this.Level - (skinUnlockOnLevel[skinUnlockOnLevel.Length - 1] + finalLevelPeriod); i > finalLevelPeriod; i -= finalLevelPeriod)
                    {
                        playerID++;
                        // Wraps the index so the cycle restarts at the first character after the
                        // last one.
                        if (playerID >= inGamePlayers.Length)
                            playerID -= inGamePlayers.Length;
                    }
                }

                DEBUG_boyIndex = playerID;
            }

            // The rounded array is read at the same index, so it must have as many entries as
            // inGamePlayers.
            if (MyCohort == "Voxel" || DEBUG_voxelCharacters)
            {
                return inGamePlayersRounded[playerID];
            }

            return inGamePlayers[playerID];
        }
    }

    /// <summary>
    /// Returns the first unlock level above the current level, starting from the second entry.
    /// Example: level 7 gives 10. Once Level reaches the last entry (25), it returns 0.
    /// </summary>
    public int NextSkinOn
    {
        get
        {
            for (int i = 1; i < skinUnlockOnLevel.Length; i++)
            {
                if (this.Level < skinUnlockOnLevel[i])
                    return skinUnlockOnLevel[i];
            }

            return 0;
        }
    }

    /// <summary>
    /// Returns the unlock level just before the next one. Example: level 7 gives 6. It returns 0
    /// both below the second entry and once every skin has been passed.
    /// </summary>
    public int PreviousSkinWasAt
    {
        get
        {
            for (int i = 1; i < skinUnlockOnLevel.Length; i++)
            {
                if (this.Level < skinUnlockOnLevel[i])
                    return skinUnlockOnLevel[i - 1];
            }

            return 0;
        }
    }

    /// <summary>
    /// True only when Level equals an unlock level exactly, which includes level 0 with defaults.
    /// </summary>
    public bool PassThisLevelUnlockScreen
    {
        get
        {
            foreach (int index in skinUnlockOnLevel)
            {
                if (this.Level == index)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Returns the skin unlocked at exactly this level, falling back to entry 0. This getter checks
    /// only the "Voxel" cohort, not DEBUG_voxelCharacters.
    /// </summary>
    public GameObject CurrentUnlockedCharacter
    {
        get
        {
            for (int i = 0; i < skinUnlockOnLevel.Length; i++)
            {
                if (this.Level == skinUnlockOnLevel[i])
                {
                    if (MyCohort == "Voxel")
                        return skinsRounded[i];

                    return skins[i];
                }
            }

            if (MyCohort == "Voxel")
                return skinsRounded[0];

            return skins[0];
        }
    }

    public int CurrentUnlockedCharacterIndex
    {
        get
        {
            for (int i = 0; i < skinUnlockOnLevel.Length; i++)
            {
                if (this.Level == skinUnlockOnLevel[i])
                {
                    return i;
                }
            }

            return 0;
        }
    }

    public bool BallsRefToPlayers
    {
        get
        {
            if (isOnBoardingLevel)
                return false;

            // With defaults, true for levels below 30, which is where CurrentPlayer still follows
            // the unlock table.
            return this.Level < skinUnlockOnLevel[skinUnlockOnLevel.Length - 1] + finalLevelPeriod;
        }
    }

    /// <summary>
    /// With defaults, true from level 26 onward.
    /// </summary>
    public bool isAllSkinsUnlocked
    {
        get
        {
            return this.Level > skinUnlockOnLevel[skinUnlockOnLevel.Length - 1];
        }
    }

    public Boy Boy
    {
        get => boy;
        set => boy = value;
    }

    public bool BoyIsPlaying
    {
        get => boyIsPlaying;
        set => boyIsPlaying = value;
    }

    public float BoyMoveSpeed
    {
        get { return boyMoveSpeed; }
    }

    public float BoyCurrentLifes
    {
        get { return boyCurrentLifes; }
        set { boyCurrentLifes = value; }
    }

    /// <summary>
    /// Level 1 or below gets the larger life count.
    /// </summary>
    public float BoyBasicLifes
    {
        get { return this.Level > 1 ? boyBasicLifes : boyBasicLifesLvl1; }
    }

    public float BoyDistanceToFall
    {
        get { return boyDistanceToFall; }
    }

    public float BoyDeathFallBackPower
    {
        get { return boyDeathFallBackPower; }
    }

    public float BoyRotationSpeed
    {
        get { return boyRotationSpeed; }
    }

    public float BoyStaggerTimer
    {
        get { return boyStaggerTimer; }
    }

    public float BoyStaggerColorTimer
    {
        get { return boyStaggerColorTimer; }
    }

    public float BoyStaggerColorLerpPercent
    {
        get { return boyStaggerColorLerpPercent; }
    }

    public Color BoyStaggerColor
    {
        get { return boyStaggerColor; }
    }

    /// <summary>
    /// The "NoRunner" cohort always gets the NoRunner timer. The other cohorts also get it when
    /// DEBUG_coinsOnWideBridge is off or DEBUG_thinBridge is on.
    /// </summary>
    public float BoyMoveToNextZoneTimer
    {
        get
        {
            if (MyCohort == "NoRunner")
                return boyMoveToNextZoneTimerNoRunner;
            else
            {
                return !DEBUG_coinsOnWideBridge || DEBUG_thinBridge ? boyMoveToNextZoneTimerNoRunner : boyMoveToNextZoneTimer;
            }
        }
    }

    public PowerUpsManager PowerUpsManager
    {
        get { return powerUpsManager; }
    }

    public float PowerUpTimer
    {
        get { return powerUpTimer; }
    }

    public float BoySuperSpinPowerUpRotationSpeed
    {
        get { return boySuperSpinPowerUpRotationSpeed; }
    }

    public float BoySuperSpinPowerUpMoveSpeed
    {
        get { return boySuperSpinPowerUpMoveSpeed; }
    }

    public GameObject HurricaneVfx
    {
        get { return hurricaneVfx; }
    }

    public float ClonesSpawnDistance
    {
        get { return clonesSpawnDistance; }
    }

    public float ClonesScale
    {
        get { return clonesScale; }
    }

    public int SpawnCoinsStraightTillLevel
    {
        get { return spawnCoinsStraightTillLevel; }
    }

    public bool CoinSpawnNewPattern
    {
        get
        {
            return coinSpawnNewPattern;
        }
        set
        {
            coinSpawnNewPattern = value;
        }
    }

    public int CoinSpawnNewPatternSectionsAmount
    {
        get { return coinSpawnNewPatternSectionsAmount; }
    }

    public int CoinSpawnNewPatternXPosSectionsAmount
    {
        get { return coinSpawnNewPatternXPosSectionsAmount; }
    }

    public int CoinSpawnNewPatternSectionCoinsAmount
    {
        get { return coinSpawnNewPatternSectionCoinsAmount; }
    }

    /// <summary>
    /// Total coins across all sections of the new pattern. Defaults give 3 × 4 = 12.
    /// </summary>
    public int CoinSpawnNewPatternSectionCoinsAmountOverall
    {
        get { return coinSpawnNewPatternSectionCoinsAmount * coinSpawnNewPatternSectionsAmount; }
    }

    public GameObject CoinPrefab
    {
        get { return coinPrefab; }
    }
    
    public GameObject CoinPickParticle
    {
        get { return coinPickParticle; }
    }

    /// <summary>
    /// The int Range excludes its upper bound, so + 1 makes both limits possible. Defaults give 7
    /// to 10 coins.
    /// </summary>
    public int RandomCoinSpawnAmountOnPartOfBridge
    {
        get { return UnityEngine.Random.Range(spawnAmountOnPartOfBridgeMin, spawnAmountOnPartOfBridgeMax + 1); }
    }

    public float InpurMinFingerDistanceToMove
    {
        get { return inputMinFingerDistanceToMove; }
    }

    public GameObject BombPrefab
    {
        get { return bombPrefab; }
    }

    public int BombLevelStartSpawn
    {
        get { return bombLevelStartSpawn; }
    }

    public float BombSpawnChance
    {
        get { return bombSpawnChance; }
    }

    /// <summary>
    /// Follows the same rules as isSequentialShot: the first read at exactly bombLevelStartSpawn
    /// returns true and clears firstBombSpawn. Every other read at or above that level rolls
    /// bombSpawnChance, so read it once per spawn decision.
    /// </summary>
    public bool isBombShot
    {
        get
        {
            bool result = false;

            if (this.Level >= bombLevelStartSpawn)
            {
                if (this.Level == bombLevelStartSpawn)
                {
                    if (firstBombSpawn)
                    {
                        firstBombSpawn = false;
                        result = true;
                    }
                    else if (UnityEngine.Random.value <= bombSpawnChance)
                    {
                        result = true;
                    }
                }
                else if (UnityEngine.Random.value <= bombSpawnChance)
                {
                    result = true;
                }
            }

            return result;
        }
    }

    public BallSpawner BallSpawner
    {
        get { return ballSpawner; }
    }

    /// <summary>
    /// While DEBUG_freezeBallIndex is off, stores the assigned prefab and records its list
    /// position. While it is on, ignores the assigned value and reloads the frozen entry.
    /// </summary>
    public GameObject BallPrefab
    {
        get { return ballPrefab; }
        set
        {
            if (!DEBUG_freezeBallIndex)
            {
                ballPrefab = value;

                int index = 0;

                try
                {
                    // IndexOf gives -1 for a prefab missing from the list. The DEBUG_ballIndex
                    // setter then wraps -1 to the last entry.
                    index = DEBUG_ballPrefabsList.IndexOf(value);
                }
                catch (Exception)
                {
            
                }

                DEBUG_ballIndex = index;
            }
            else
            {
                ballPrefab = DEBUG_ballPrefabsList[DEBUG_ballIndex];
            }
        }
    }

    public float BallDistanceToNotBeHittedFromBack
    {
        get { return ballDistanceToNotBeHittedFromBack; }
    }

    /// <summary>
    /// The float Random.Range includes both ends. With the default 3 and 3, it always returns 3.
    /// </summary>
    public float BallSpawnRandomWidth
    {
        get { return UnityEngine.Random.Range(ballSpawnMinWidth, ballSpawnMaxWidth); }
    }

    public float BallSpawnMissWidth
    {
        get { return ballSpawnMissWidth; }
    }

    public float BallSpawnMissWidthChance
    {
        get { return ballSpawnMissWidthChance; }
    }

    public float BallSpawnMaxWidth
    {
        get { return ballSpawnMaxWidth; }
    }

    public float BallSpawnPushVerticalOffset
    {
        get { return ballSpawnPushVerticalOffset; }
    }

    public float BallMoveDirectionCorrectionPercent
    {
        get { return ballMoveDirectionCorrectionPercent; }
    }

    /// <summary>
    /// Fresh random delay on each read, between 0.3 and 1.0 seconds with defaults.
    /// </summary>
    public float BallSpawnRandomTimer
    {
        get { return UnityEngine.Random.Range(ballSpawnTimerMin, ballSpawnTimerMax); }
    }

    public float RandomBallStartPushForce
    {
        get { return UnityEngine.Random.Range(ballStartPushForceMin, ballStartPushForceMax); }
    }

    public float BallRandomNearBoySpeed
    {
        get { return UnityEngine.Random.Range(ballNearBoySpeedMin, ballNearBoySpeedMax); }
    }

    public float RandomBallBounceForce
    {
        get { return UnityEngine.Random.Range(ballBounceForceMin, ballBounceForceMax); }
    }

    public float RandomBallBounceWeakForce
    {
        get { return UnityEngine.Random.Range(ballBounceWeakForceMin, ballBounceWeakForceMax); }
    }

    /// <summary>
    /// Values up to and including 0.5 give -1, so each sign comes up about half the time.
    /// </summary>
    public float RandomSign
    {
        get
        {
            return UnityEngine.Random.value <= 0.5 ? -1f : 1f;
        }
    }

    /// <summary>
    /// Splits at 0.5 the same way as RandomSign but returns an int.
    /// </summary>
    public int RandomSignInt
    {
        get
        {
            return UnityEngine.Random.value > 0.5 ? 1 : -1;
        }
    }

    /// <summary>
    /// Each axis gets an independent magnitude and sign. With defaults, every component lies in
    /// -1..-0.5 or 0.5..1 and is never near zero.
    /// </summary>
    public Vector3 RandomVector
    {
        get
        {
            return new Vector3(UnityEngine.Random.Range(randomVectorMin, randomVectorMax) * RandomSign,
                UnityEngine.Random.Range(randomVectorMin, randomVectorMax) * RandomSign,
                UnityEngine.Random.Range(randomVectorMin, randomVectorMax) * RandomSign);
        }
    }

    public AudioManager AudioManager
    {
        get { return audioManager; }
    }

    public VibrationManager VibrationManager
    {
        get { return vibrationManager; }
    }

    public bool TargetsReadyToShot
    {
        get { return targetsReadyToShot; }
        set { targetsReadyToShot = value; }
    }

    public float TargetDownLength
    {
        get { return downLength; }
    }

    public float TargetSideRotation
    {
        get { return sideRotation; }
    }

    public float TargetDeathTimer
    {
        get { return deathTimer; }
    }

    public float ArrivalTimer
    {
        get { return arrivalTimer; }
    }

    public GameObject WaterSplashes
    {
        get { return waterSplashes; }
    }

    public Talritix.Talritix _Talritix
    {
        get => talritix;
    }

    public GameObject OnBoardingLevel { get { return onboardingLevel; } }
    public GameObject OnBoardingBall { get { return onboardingBall; } }
    public float NeedBallsToPassOnBoarding { get { return needBallsToPass; } }
    public float HittedBallsInOnboarding { get { return hittedBallsInOnboarding; } set { hittedBallsInOnboarding = value; } }

    public int Score { get; set; }

    public int Perfect
    {
        get => perfect;
        set => perfect = value;
    }

    /// <summary>
    /// This and the following persisted properties write userData and save on every assignment, so
    /// setting several of them in a row saves several times.
    /// </summary>
    public int BestScore
    {
        get => userData.bestScore;
        set
        {
            userData.bestScore = value;
            SaveUserData();
        }
    }

    public int Level
    {
        get => userData.level;
        set
        {
            userData.level = value;
            SaveUserData();
        }
    }

    public int Session
    {
        get => userData.session;
        set
        {
            userData.session = value;
            SaveUserData();
        }
    }

    public bool Sound
    {
        get => userData.sound;
        set
        {
            userData.sound = value;
            SaveUserData();
        }
    }

    public bool OnBoardingPassed
    {
        get => userData.onBoardingPassed;
        set
        {
            userData.onBoardingPassed = value;
            SaveUserData();
        }
    }

    public bool Vibration
    {
        get => userData.vibration;
        set
        {
            userData.vibration = value;
            SaveUserData();
        }
    }

    public bool ContinueUsed
    {
        get { return continueUsed; }
        set { continueUsed = value; }
    }

    public int PerfectHitCount { get; set; }

    public int HitCount { get; set; }

    public int UserHitCount { get; set; }

    public int BallsSpawned { get; set; }

    public int BombsSpawned { get; set; }

    public int SequenceShotSpawned { get; set; }

    public int PowerUpSpawned { get; set; }

    public int PowerUpPicked { get; set; }

    public string ReasonPlayerDied
    {
        get { return reasonPlayerDied; }
        set { reasonPlayerDied = value; }
    }

    public string ReasonNatural { get { return "natural"; } }
    public string ReasonBomb { get { return "bomb"; } }
    public string ReasonSequenceShot { get { return "seq_shot"; } }

    public string PowerUpName { get { return powerUpName; } set { powerUpName = value; } }

    public string PowerUpNameNull { get { return "null"; } }
    public string PowerUpNameBigBat { get { return "bigbat"; } }
    public string PowerUpNameSuperSpin { get { return "super_spin"; } }
    public string PowerUpNameClons { get { return "clons"; } }

    public string UnlockedCharacterName { get; set; }

    public int UnlockedCharacterID { get; set; }

    public string MyCohort
    {
        get
        {
            // While offline this returns the saved value, and after the first check the stored
            // one, without touching either. The first online read fixes the cohort as "NoRunner"
            // and saves it. After that, only UpdateCohort changes it.
            if (Application.internetReachability == NetworkReachability.NotReachable || myCohortChecked)
            {
                // When offline, the saved PlayerPrefs value is returned, falling back to the
                // current field value if the key was never written.
                return myCohortChecked ? myCohort : PlayerPrefs.GetString(myCohortKey, myCohort);
            }

            myCohort = "NoRunner";
            PlayerPrefs.SetString(myCohortKey, myCohort);
            myCohortChecked = true;

            return myCohort;
        }
    }

    /// <summary>
    /// Does nothing while offline. It does not set myCohortChecked, so if MyCohort has not yet been
    /// read online, the next such read replaces this value with "NoRunner". Reading MyCohort once
    /// before calling this keeps the fetched cohort.
    /// </summary>
    public void UpdateCohort()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;

        myCohort = VoodooSauce.GetPlayerCohort();
        PlayerPrefs.SetString(myCohortKey, myCohort);
    }

    /// <summary>
    /// Compares the gameplay time reported by talritix, in seconds, with rewardedTimer (30 by
    /// default).
    /// </summary>
    public bool IsTimePassToShowRV
    {
        get
        {
            return talritix.GetGamePlayInSeconds() >= rewardedTimer;
        }
    }

    #endregion

    #region Unity Callbacks

    /// <summary>
    /// Loads saved progress during Awake so that components reading Level or other saved values
    /// afterwards see the loaded data.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    #endregion

    #region Methods

    private void Init()
    {
        // Must come before LoadUserData, because loading and every save go through talritix.
        talritix = Talritix.CREATOR.GetTalritix();
        LoadUserData();
    }

    /// <summary>
    /// Restores only the fields the saved version contains, and each later version adds one more.
    /// Fields a save lacks keep the UserData defaults.
    /// </summary>
    private void LoadUserData()
    {
        // The property setters below copy each loaded value into the field and save it.
        UserData savedData = talritix.GetUserData<UserData>(UserData.USER_DATA_KEY);

        if (savedData != null)
        {
            // The first setter call stamps USER_DATA_VERSION and saves. An older save is therefore
            // rewritten as the current version during this load, with defaults for the fields the
            // early returns below skip.
            this.Level = savedData.level;
            Session = savedData.session;
            BestScore = savedData.bestScore;


            // Read from savedData rather than userData, so it is still the stored version even
            // though the setters above have already restamped userData.
            int version = savedData.dataVersion;
            if (version < 1)
            {
                return;
            }

            Sound = savedData.sound;


            if (version < 2)
            {
                return;
            }

            Vibration = savedData.vibration;


            if (version < 3)
            {
                return;
            }

            OnBoardingPassed = savedData.onBoardingPassed;
        }
        else
        {
            // No saved data yet: the defaults are saved with the current version, and loading runs
            // again so the same restore path handles them.
            SaveUserData();
            LoadUserData();
        }
    }

    /// <summary>
    /// The setter wraps any integer into 0..inGamePlayers.Length - 1. Example with eight players: 9
    /// becomes 1 and -1 becomes 7.
    /// </summary>
    public int DEBUG_boyIndex
    {
        get { return DB_boyIndex; }
        set
        {
            int result = value;

            if (result >= inGamePlayers.Length)
            {
                while (result >= inGamePlayers.Length)
                {
                    result -= inGamePlayers.Length;
                }
            }
            else if (result < 0)
            {
                while (result < 0)
                {
                    result += inGamePlayers.Length;
                }
            }
            
            DB_boyIndex = result;
        }
    }
    
    /// <summary>
    /// Wraps into the range of DEBUG_ballPrefabsList the same way. A missing prefab's -1 index
    /// becomes the last entry.
    /// </summary>
    public int DEBUG_ballIndex
    {
        get { return DB_ballIndex; }
        set
        {
            int result = value;

            if (result >= DEBUG_ballPrefabsList.Count)
            {
                while (result >= DEBUG_ballPrefabsList.Count)
                {
                    result -= DEBUG_ballPrefabsList.Count;
                }
            }
            else if (result < 0)
            {
                while (result < 0)
                {
                    result += DEBUG_ballPrefabsList.Count;
                }
            }

            DB_ballIndex = result;
        }
    }
    
    /// <summary>
    /// Wraps into the range of levels. CurrentLevelPrefab writes this after each lookup, and the
    /// prefab getters read it when DEBUG_freezeEnvIndex is set.
    /// </summary>
    public int DEBUG_envIndex
    {
        get { return DB_envIndex; }
        set
        {
            int result = value;

            if (result >= levels.Count)
            {
                while (result >= levels.Count)
                {
                    result -= levels.Count;
                }
            }
            else if (result < 0)
            {
                while (result < 0)
                {
                    result += levels.Count;
                }
            }

            DB_envIndex = result;
        }
    }

    /// <summary>
    /// Stamps the current version before each save, so LoadUserData's version checks see which
    /// fields the stored data holds.
    /// </summary>
    private void SaveUserData()
    {
        userData.dataVersion = USER_DATA_VERSION;
        talritix.SaveUserData(UserData.USER_DATA_KEY, userData);
    }
    #endregion
}
