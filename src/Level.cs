/*
 * Runs one level as a series of play zones, counting hits per zone and telling GameCore when the
 * needed count is reached. Zone change is a chain of callbacks. NextZone kills the targets, then
 * TargetsDrowned advances currentZone and either passes the level or activates the next zone.
 * ZoneSpawned shows a bridge, and BridgeSpawned moves the player and spawns targets. RemoveBridge
 * and BridgeRemoved then hide the previous zone and bridge. Awake scales the zone targets,
 * registers the level in GameData and spawns the Boy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour 
{
    /// <summary>
    /// Per-zone targets and hit counts, indexed by currentZone; the needed counts are scaled in
    /// Awake.
    /// </summary>
    [SerializeField]
    private float[] zoneNeedBallsToHit = new float[3] {3,3,3};
    [SerializeField]
    private float[] zoneBallsHitted = new float[3] {0,0,0};

    [SerializeField]
    private GameObject[] playZones;
    [SerializeField]
    private Transform[] playerPos;
    [SerializeField]
    private GameObject[] bridges;

    [SerializeField]
    private int currentBridge = 0;
    [SerializeField]
    private int currentZone = 0;
    /// <summary>
    /// Number of zones to pass; reaching it in TargetsDrowned ends the level.
    /// </summary>
    [SerializeField]
    private int finalZone = 2;
    [SerializeField]
    private GameObject player;
    [SerializeField]
    private GameObject ball;
	[SerializeField]
	private Transform onboardingBallSpawnPoint;

	private GameData gameData;
    private GameCore gameCore;
    private Transform _transform;

    public PlayZone CurrentPlayZone
    {
        get
        {
            return playZones[currentZone].GetComponent<PlayZone>();
        }
    }

    /// <summary>
    /// With finalZone 2 this is already true in zone 1, the last zone played.
    /// </summary>
    public bool isFinalZone
    {
        get
        {
            return currentZone+1 >= finalZone;
        }
    }
    public Transform CurrentPlayPos
    {
        get
        {
            return playerPos[currentZone];
        }
    }

    /// <summary>
    /// Remaining hits, truncated to int; negative once a bomb pushes hits past the need.
    /// </summary>
    public int CurrentZoneNeedBalls {
        get {
            return (int)zoneNeedBallsToHit[currentZone] - (int)zoneBallsHitted [currentZone];
        }
    }
	public Transform OnBoardingBallSpawnPoint {
		get {
			return onboardingBallSpawnPoint;
		}

	}
    /// <summary>
    /// ZoneNeedsBallsToHitTune runs before InitGameData, and both need gameData found first.
    /// </summary>
    void Awake()
    {
		gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();
        ZoneNeedsBallsToHitTune();
		InitGameData();
    }

    /// <summary>
    /// Example: need 3 with RateModifierCalculated 1.5 gives 3 * 1.5 * 1.1 = 4.95, truncated to 4.
    /// Easy levels keep the serialized values.
    /// </summary>
    void ZoneNeedsBallsToHitTune()
    {
      if (gameData.isEasyLevel)
      {
        return;
      }
      for (int i = 0; i < zoneNeedBallsToHit.Length; i++){
        zoneNeedBallsToHit [i] = (int)(zoneNeedBallsToHit [i] * gameData.RateModifierCalculated * 1.1f);
      }
    }

    /// <summary>
    /// Fraction of the current zone done, for example 2 of 4 gives 0.5; it can exceed 1 after a
    /// bomb.
    /// </summary>
    public float ZoneProgress()
    {
        return zoneBallsHitted[currentZone] / zoneNeedBallsToHit[currentZone];
    }

    public int GetCurrentStage()
    {
        return currentZone; 
    }

	/// <summary>
	/// ZonePassed is called on every hit at or past the need, not only the first.
	/// </summary>
	public void BallHitted()
    {
        zoneBallsHitted[currentZone]++;

        if (zoneBallsHitted[currentZone] >= zoneNeedBallsToHit[currentZone])
        {
            gameCore.ZonePassed();
        }
    }

    /// <summary>
    /// A bomb adds all its hits at once, so the count can jump past the need.
    /// </summary>
    public void BombExploaded(int shipHits)
    {
        zoneBallsHitted[currentZone] += shipHits;
        if (zoneBallsHitted[currentZone] >= zoneNeedBallsToHit[currentZone])
        {
            gameCore.ZonePassed();
        }
    }
	/// <summary>
	/// The Boy spawns at the zone 0 position as a child of this level. The ball prefab comes from
	/// the Boy when BallsRefToPlayers is set.
	/// </summary>
	void InitGameData()
	{
		gameData.CurrentLevel = this;
		gameData.Boy = Instantiate(gameData.CurrentPlayer, playerPos[0].position, Quaternion.identity, _transform).GetComponentInChildren<Boy>();
		
		if (gameData.BallsRefToPlayers)
			gameData.BallPrefab = gameData.Boy.BallPrefab;
		else
			gameData.BallPrefab = ball;
	}


    /// <summary>
    /// Spawns at the current zone position rather than at zone 0.
    /// </summary>
    public void SpawnNewBoy()
    {
        gameData.Boy = Instantiate(gameData.CurrentPlayer, playerPos[currentZone].position, Quaternion.identity, _transform).GetComponentInChildren<Boy>();
    }

    public void NextZone()
    {
        CurrentPlayZone.KillTargets();
    }

    /// <summary>
    /// On the final zone LevelPassed is called and no further zone is activated.
    /// </summary>
    public void TargetsDrowned()
    {
        currentZone++;
        if (currentZone >= finalZone)
        {
            gameCore.LevelPassed();
            return;
        }
        gameCore.NextStageBar();
		playZones[currentZone].SetActive(true);

		gameData.AudioManager.PlayStageRaise();

	}

    /// <summary>
    /// Activates the next bridge and moves currentBridge past it.
    /// </summary>
    public void ZoneSpawned()
    {
        bridges[currentBridge].SetActive(true);
        currentBridge++;

		gameData.AudioManager.PlayStageRaise();
    }

    public void BridgeSpawned()
    {
        gameCore.MovePlayerToNextZone(playerPos[currentZone].position);

        CurrentPlayZone.SpawnTargets();
    }

    public void RemoveBridge()
    {
        if (bridges.Length < currentBridge - 1)
        {
            return;
        }
        bridges[currentBridge - 1].GetComponent<Bridge>().RemoveBridge();
    }

    /// <summary>
    /// Uses the previous zone and bridge, so it relies on currentZone and currentBridge having
    /// already been advanced.
    /// </summary>
    public void BridgeRemoved()
    {
        playZones[currentZone - 1].SetActive(false);

        bridges[currentBridge - 1].SetActive(false);
    }
}
