/*
 * Places coin prefabs along a bridge centred on bridgeBody, from half its length behind to half
 * its length ahead along world Z, lifted by spawnCoinHeight. SpawnCoins computes those two end
 * points, picks one of three layouts from the level and GameData flags, and passes both points to
 * it. Every layout interpolates between the points and parents each coin to coinsParent with a
 * random Y rotation. The xSpawnPos field carries only the sideways offset from a loop step into
 * its Instantiate call.
 */
using UnityEngine;

public class BridgeCoinSpawner : MonoBehaviour
{

    private Vector3 xSpawnPos;

    [SerializeField]
    private float bridgeLength = 35f, bridgeWidth = 6, 
    spawnCoinHeight = 2;

    private float newPatternBridgeWidth = 6;

    [SerializeField]
    private bool sin = true;

    [SerializeField]
    private Transform coinsParent;
    [SerializeField]
    private Transform bridgeBody;

    private GameData gameData;



    private void Awake()
    {
         gameData = FindObjectOfType<GameData>();
    }

    public void SpawnCoins()
    {
        // No coins are placed when the cohort is "NoRunner", when the thin-bridge toggle is on, or
        // when the wide-bridge coin toggle is off.
        if (gameData.MyCohort == "NoRunner" || gameData.DEBUG_thinBridge || !gameData.DEBUG_coinsOnWideBridge) return;
        Vector3 startSpawnPosition = bridgeBody.position + (Vector3.back * (bridgeLength / 2f)) + (Vector3.up * spawnCoinHeight);
        Vector3 finishSpawnPosition = bridgeBody.position + (Vector3.forward * (bridgeLength / 2f)) + (Vector3.up * spawnCoinHeight);
        // Levels up to SpawnCoinsStraightTillLevel get a centred line. Later levels use lanes when
        // CoinSpawnNewPattern is set, and the wave otherwise.
        if (gameData.Level <= gameData.SpawnCoinsStraightTillLevel)
        {
            SpawnCoinsStraight(startSpawnPosition, finishSpawnPosition);
        }
        else if (gameData.CoinSpawnNewPattern)
        {
            SpawnCoinsSubwaySurfer(startSpawnPosition, finishSpawnPosition);
        }
        else
        {
            SpawnCoinsSinCos(startSpawnPosition, finishSpawnPosition);
        }
    }

    private void SpawnCoinsSinCos(Vector3 startSpawnPosition, Vector3 finishSpawnPosition)
    {
        // Fractions run i/lim for i = 1..lim, so no coin sits at the start and the last one sits
        // at the finish. With length 35 and lim = 5, coins land at -10.5, -3.5, 3.5, 10.5 and 17.5
        // along Z from the centre.
        for (int i = 1, lim = gameData.RandomCoinSpawnAmountOnPartOfBridge; i <= lim; i++)
        {

            // The offset is 2·sin(i/bridgeWidth) or 2·cos of the same, so it stays within ±2. With
            // bridgeWidth 6, i = 3 gives 2·sin(0.5) ≈ 0.96.
            xSpawnPos = sin ? new Vector3(Mathf.Sin(i / (bridgeWidth)), 0, 0) * 2 : new Vector3(Mathf.Cos(i / (bridgeWidth)), 0, 0) * 2;
            Instantiate(gameData.CoinPrefab, Vector3.Lerp(startSpawnPosition, finishSpawnPosition, (float)i / (float)lim) + xSpawnPos, Quaternion.Euler(0, Random.value * 360, 0), coinsParent);
        }
    }

    private void SpawnCoinsStraight(Vector3 startSpawnPosition, Vector3 finishSpawnPosition)
    {
        for (int i = 1, lim = gameData.RandomCoinSpawnAmountOnPartOfBridge; i <= lim; i++)
        {
            xSpawnPos = new Vector3(0,0,0) ;
            Instantiate(gameData.CoinPrefab, Vector3.Lerp(startSpawnPosition, finishSpawnPosition, (float)i / (float)lim) + xSpawnPos, Quaternion.Euler(0, Random.value * 360, 0), coinsParent);
        }
    }

    private void SpawnCoinsSubwaySurfer(Vector3 startSpawnPosition, Vector3 finishSpawnPosition)
    {
        int sign = gameData.RandomSignInt;

        int lane = Random.Range(0, gameData.CoinSpawnNewPatternXPosSectionsAmount);


        int counter = 0;
        for (int i = 0; i < gameData.CoinSpawnNewPatternSectionsAmount; i++)
        {
            // When sign is +1 or -1, the wrap below keeps lane within 1..N, where N is
            // CoinSpawnNewPatternXPosSectionsAmount.
            lane += sign;
            if (lane > gameData.CoinSpawnNewPatternXPosSectionsAmount)
            {
                lane -= gameData.CoinSpawnNewPatternXPosSectionsAmount;
            }
            else if (lane <= 0)
            {
                lane += gameData.CoinSpawnNewPatternXPosSectionsAmount;
            }

            // The X offset is -W + W/N + (W/N)·lane. With W = 6 and N = 3, lanes 1, 2 and 3 give
            // -2, 0 and 2.
            xSpawnPos = new Vector3(-newPatternBridgeWidth + newPatternBridgeWidth / (gameData.CoinSpawnNewPatternXPosSectionsAmount) + ((newPatternBridgeWidth / gameData.CoinSpawnNewPatternXPosSectionsAmount) * lane), 0, 0);
            for (int j = 0; j < gameData.CoinSpawnNewPatternSectionCoinsAmount; j++)
            {
                // counter runs across all sections, so each section continues where the last
                // stopped. Vector3.Lerp clamps the fraction, so any coin beyond the overall count
                // sits at the finish.
                Instantiate(gameData.CoinPrefab, Vector3.Lerp(startSpawnPosition, finishSpawnPosition, (float)counter / (float)gameData.CoinSpawnNewPatternSectionCoinsAmountOverall) + xSpawnPos, Quaternion.Euler(0, Random.value * 360, 0), coinsParent);
                counter++;
            }

        }
    }

}
