/*
 * Grants a power-up through GameCore when any collider enters its trigger, chosen by buffCode 0, 1
 * or 2. It then counts the pickup in GameData and destroys itself.
 */
using UnityEngine;

public class PowerUpBehavior : MonoBehaviour
{
    [SerializeField] private int buffCode = 0;
    private GameCore gameCore;
    private GameData gameData;

    void Awake()
    {
        gameCore = FindObjectOfType<GameCore>();
        gameData = FindObjectOfType<GameData>();
    }

    void OnTriggerEnter(Collider other)
    {
        switch (buffCode)
        {
            case 0:
                gameCore.SuperBitPowerUp();
                break;
            case 1:
                gameCore.SuperSpinPowerUp();
                break;
            case 2:
                gameCore.SuperClonesPowerUp();
                break;
        }

        // The pickup is counted even when buffCode is outside 0 to 2 and no power-up was granted.
        gameData.PowerUpPicked++;
        Destroy(gameObject);
    }
}
