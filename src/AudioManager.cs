/*
 * Plays the game's sound effects as one-shot clips placed at the AudioListener, so distance never
 * attenuates them. Awake must find GameData and the AudioListener in the scene before any Play
 * method runs. Each Play method reads gameData.Sound and returns silently when sound is off.
 * Effects backed by an array pick a random clip per call, while the others use one fixed clip at a
 * fixed volume. Footsteps and wooshes run as coroutines whose handles are kept, so starting either
 * again stops the running one first.
 */
using UnityEngine;

public partial class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Every array must hold at least one clip. With an empty array, Random.Range(0, 0) returns 0
    /// and the indexing throws.
    /// </summary>
    [SerializeField] private AudioClip[] bitHits;
    [SerializeField] private AudioClip[] maleHurts;
    [SerializeField] private AudioClip[] wooshs;
    [SerializeField] private AudioClip[] targetAttack;
    [SerializeField] private AudioClip[] targetHit;
    [SerializeField] private AudioClip footstep1;
    [SerializeField] private AudioClip footstep2;
    [SerializeField] private AudioClip tap;
    [SerializeField] private AudioClip bridgeFall;
    [SerializeField] private AudioClip perfect;
    [SerializeField] private AudioClip stageRaise;
    [SerializeField] private AudioClip levelPassed1;
    [SerializeField] private AudioClip levelPassed2;
    [SerializeField] private AudioClip backHit;
    [SerializeField] private AudioClip bombExplosion;
    [SerializeField] private AudioClip unlockingCharacter;
    [SerializeField] private AudioClip skinUnlocked;
    [SerializeField] private AudioClip powerUp;
    [SerializeField] private AudioClip powerUpOver;
    [SerializeField] private AudioClip coinCollect;

    [SerializeField] private float footstepPause = 0.4f;
    [SerializeField] private float levelPassedDelay = 0.4f;
    [SerializeField] private float wooshDelay = 0.4f;

    private GameData gameData;
    private GameCore gameCore;
    /// <summary>
    /// Cached once in Awake. FindObjectOfType returns null when no AudioListener is active, and the
    /// .transform access then throws.
    /// </summary>
    private Transform audioListinerTransfrom;

    /// <summary>
    /// Handle of the running footstep loop, used by StopPlayFootstep. It is not cleared after
    /// stopping.
    /// </summary>
    private Coroutine footstepCoroutine;
    private Coroutine wooshCoroutine;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        audioListinerTransfrom = FindObjectOfType<AudioListener>().transform;
    }

    public void PlayTap()
    {
        if (!gameData.Sound) return;
        // PlayClipAtPoint creates a temporary AudioSource at that point and removes it when the
        // clip ends.
        AudioSource.PlayClipAtPoint(tap, audioListinerTransfrom.position);
    }

    public void PlayLevelPassed()
    {
        if (!gameData.Sound) return;
        // Both clips start in the same frame and layer into one sound.
        AudioSource.PlayClipAtPoint(levelPassed2, audioListinerTransfrom.position, 1.3f);
        AudioSource.PlayClipAtPoint(levelPassed1, audioListinerTransfrom.position, 1.2f);
    }

    public void PlayLevelPassedDelayed()
    {
        if (!gameData.Sound) return;
        // The sound setting is checked only when the delay starts.
        StartCoroutine(PlayLevelPassedDelayedCoroutine());
    }

    public void PlayStageRaise()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(stageRaise, audioListinerTransfrom.position, 0.7f);
    }

    public void PlayBitHit()
    {
        if (!gameData.Sound) return;
        // The int overload of Random.Range excludes its maximum, so with three clips the index is
        // 0, 1 or 2.
        AudioSource.PlayClipAtPoint(bitHits[Random.Range(0, bitHits.Length)], audioListinerTransfrom.position, 1.3f);
    }

    public void PlayMaleHurt()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(maleHurts[Random.Range(0, maleHurts.Length)], audioListinerTransfrom.position, 0.6f);
    }

    public void PlayTargetAttack()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(targetAttack[Random.Range(0, targetAttack.Length)], audioListinerTransfrom.position, 0.5f);
    }

    public void PlayTargetHit()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(targetHit[Random.Range(0, targetHit.Length)], audioListinerTransfrom.position, 0.3f);
    }

    public void PlayBridgeFall()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(bridgeFall, audioListinerTransfrom.position, 0.8f);
    }

    public void PlayCoinCollect()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(coinCollect, audioListinerTransfrom.position, 0.85f);
    }

    public void PlayPerfect()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(perfect, audioListinerTransfrom.position, 0.8f);
    }

    public void PlayPowerUp()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(powerUp, audioListinerTransfrom.position, 1.3f);
    }

    public void PlayPowerUpOver()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(powerUpOver, audioListinerTransfrom.position, 1.3f);
    }

    public void PlayBackHit()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(backHit, audioListinerTransfrom.position, 0.5f);
    }

    public void PlayBombExplosion()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(bombExplosion, audioListinerTransfrom.position, 0.5f);
    }

    public void PlayUnlockingCharacter()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(unlockingCharacter, audioListinerTransfrom.position, 2f);
    }

    public void PlaySkinUnlocked()
    {
        if (!gameData.Sound) return;
        AudioSource.PlayClipAtPoint(skinUnlocked, audioListinerTransfrom.position, 1.3f);
        // The skin unlock reuses levelPassed1, layered under its own clip.
        AudioSource.PlayClipAtPoint(levelPassed1, audioListinerTransfrom.position, 0.9f);
    }

    public void StartPlayFootstep()
    {
        // With sound off this returns before StopPlayFootstep, so a loop that is already running
        // keeps going.
        if (!gameData.Sound) return;
        // Stopping first keeps at most one footstep loop alive, since the old handle is
        // overwritten next.
        StopPlayFootstep();
        footstepCoroutine = StartCoroutine(FootstepCoroutine());
    }

    public void StopPlayFootstep()
    {
        if (footstepCoroutine == null) return;
        StopCoroutine(footstepCoroutine);
    }

    public void StartPlayWoosh()
    {
        if (!gameData.Sound) return;
        // Uses the same stop-then-start order as footsteps, so only one woosh loop runs.
        StopPlayWoosh();
        wooshCoroutine = StartCoroutine(WooshCoroutine());
    }

    public void StopPlayWoosh()
    {
        if (wooshCoroutine == null) return;
        StopCoroutine(wooshCoroutine);
    }
}
