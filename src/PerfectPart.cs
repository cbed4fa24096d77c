/*
 * Marks a ball as touching the perfect zone while it stays inside this trigger. On request, it
 * also applies the perfect-hit bounce to a ball two physics steps later. The flag is set only
 * while GameData reports the boy alive, but exit clears it regardless.
 */
using System.Collections;
using UnityEngine;

public class PerfectPart : MonoBehaviour
{
    private bool isPerfect;
    private GameData gameData;
    private GameCore gameCore;
    private Transform _transform;
    private Collider _collider;

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();
        _collider = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!gameData.boyIsAlive)
        {
            return;
        }

        if (other.gameObject.tag == "Ball")
        {
            other.GetComponent<Ball>().wasHittedByPerfect = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Ball")
        {
            other.GetComponent<Ball>().wasHittedByPerfect = false;
        }
    }

    void CheckHittedFromBack(Ball ball)
    {
        // A z velocity of zero or less counts as coming from behind and adds the back bounce
        // before the usual strong bounce and perfect-hit calls.
        if (ball._rigidbody.velocity.z <= 0)
        {
            ball.BackHitBounce();
        }

        ball.BounceStrongTargetMode();
        ball.PerfectHit();
        gameCore.PerfectHit(ball.transform.position);
    }

    public void CheckHittedFromBackDelayed(Ball ball)
    {
        StartCoroutine(CheckHittedFromBackDelayedCoroutine(ball));
    }

    private IEnumerator CheckHittedFromBackDelayedCoroutine(Ball ball)
    {
        // Waiting two fixed updates means the velocity is read only after two physics steps have
        // moved the ball.
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        CheckHittedFromBack(ball);
    }
}
