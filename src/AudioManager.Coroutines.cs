/*
 * Holds three AudioManager coroutines. One plays the level-passed sound after levelPassedDelay
 * seconds. The other two loop until stopped: one alternates two footstep clips and the other plays
 * a random woosh clip. Both play at the listener's position.
 */
using System.Collections;
using UnityEngine;

public partial class AudioManager
{
    private IEnumerator PlayLevelPassedDelayedCoroutine()
    {
        yield return new WaitForSeconds(levelPassedDelay);
        PlayLevelPassed();
    }

    private IEnumerator FootstepCoroutine()
    {
        while (true)
        {
            // gameData.Sound is read before each clip. Turning sound off mutes the following
            // clips, but the loop keeps running.
            if (gameData.Sound) AudioSource.PlayClipAtPoint(footstep1, audioListinerTransfrom.position);
            yield return new WaitForSeconds(footstepPause);
            if (gameData.Sound) AudioSource.PlayClipAtPoint(footstep2, audioListinerTransfrom.position);
            yield return new WaitForSeconds(footstepPause);
        }
    }

    private IEnumerator WooshCoroutine()
    {
        while (true)
        {
            // With int arguments Random.Range excludes its upper bound, so three clips give index
            // 0, 1 or 2.
            if (gameData.Sound) AudioSource.PlayClipAtPoint(wooshs[Random.Range(0, wooshs.Length)], audioListinerTransfrom.position);
            yield return new WaitForSeconds(wooshDelay);
        }
    }
}
