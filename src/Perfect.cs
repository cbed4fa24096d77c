/*
 * Shows a staged visual for the perfect-hit streak held in GameData.Perfect. UpdatePerfect reads
 * that value, spawns a particle and turns on cumulative groups of objects. From stage two on, it
 * also swaps the listed renderers to the perfect material. A value of 1 clears everything, and
 * DeactivatePerfect restores the normal material and hides all four groups. perfectStage keeps the
 * previous value, so a reset plays the not-perfect particle only when a streak was running.
 */
using UnityEngine;

public class Perfect : MonoBehaviour
{
    [SerializeField] private MeshRenderer[] perfectParts;
    [SerializeField] private GameObject[] stage1;
    [SerializeField] private GameObject[] stage2;
    [SerializeField] private GameObject[] stage3;
    [SerializeField] private GameObject[] stage4;
    [SerializeField] private Material normal;
    [SerializeField] private Material perfect;
    [SerializeField] private GameObject perfectParticle, notPerfectParticle;
    private GameData gameData;
    [SerializeField] private int perfectStage = 1;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
    }

    private void Start()
    {
        DeactivatePerfect();
    }

    public void UpdatePerfect()
    {
        // A value of 2 shows group one, 3 replaces it with group two, and 4 and 5 add groups three
        // and four on top. Any other value, such as 0 or 6, only spawns the particle and leaves
        // the groups as they were.
        switch (gameData.Perfect)
        {
            case 1:
                DeactivatePerfect();
                StopPerfectHit();
                break;
            case 2:
                PerfectHit();
                ActivateStageOne();
                break;
            case 3:
                PerfectHit();
                DeactivateStageOne();
                ActivateStageTwo();
                break;
            case 4:
                PerfectHit();
                DeactivateStageOne();
                ActivateStageTwo();
                ActivateStageThree();
                break;
            case 5:
                PerfectHit();
                DeactivateStageOne();
                ActivateStageTwo();
                ActivateStageThree();
                ActivateStageFour();
                break;
            default:
                PerfectHit();
                break;
        }

        // Stored after the switch, so StopPerfectHit compares against the earlier value. Going
        // from 3 to 1 plays the not-perfect particle; going from 1 to 1 does not.
        perfectStage = gameData.Perfect;
    }

    private void ActivateStageOne()
    {
        foreach (var part in stage1)
        {
            part.SetActive(true);
        }
    }

    private void DeactivateStageOne()
    {
        foreach (var part in stage1)
        {
            part.SetActive(false);
        }
    }

    private void ActivateStageTwo()
    {
        SetPerfectTexture(perfect);
        foreach (var part in stage2)
        {
            part.SetActive(true);
        }
    }

    private void PerfectHit()
    {
        // The particle is parented to this object, so it follows it.
        Instantiate(perfectParticle, transform.position, Quaternion.identity, transform);
    }

    public void StopPerfectHit()
    {
        if (perfectStage <= 1)
        {
            return;
        }
        Instantiate(notPerfectParticle, transform.position, Quaternion.identity, transform);
    }

    private void ActivateStageThree()
    {
        foreach (var part in stage3)
        {
            part.SetActive(true);
        }
    }

    private void ActivateStageFour()
    {
        foreach (var part in stage4)
        {
            part.SetActive(true);
        }
    }

    private void SetPerfectTexture(Material mat)
    {
        foreach (var part in perfectParts)
        {
            part.material = mat;
        }
    }

    public void DeactivatePerfect()
    {
        SetPerfectTexture(normal);
        foreach (var part in stage1)
        {
            part.SetActive(false);
        }

        foreach (var part in stage2)
        {
            part.SetActive(false);
        }

        foreach (var part in stage3)
        {
            part.SetActive(false);
        }

        foreach (var part in stage4)
        {
            part.SetActive(false);
        }
    }
}
