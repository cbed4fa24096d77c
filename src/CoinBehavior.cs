/*
 * Gives a coin a pop-in scale animation on enable. When an object tagged "Boy" enters its trigger,
 * it plays a sound, adds a pick-up effect and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinBehavior : MonoBehaviour {

    [SerializeField]
    private float coinPopTimer = .5f;

    private GameData gameData;
    private Transform _transform;
    private Collider _collider;
    private Rigidbody _rigidbody;

    private Vector3 startScale;

    private void OnEnable()
    {
        gameData = FindObjectOfType<GameData>();
        _transform = GetComponent<Transform>();
        _collider = GetComponent<Collider>();
        _rigidbody = GetComponent<Rigidbody>();

        // The scale is captured before it is zeroed. In the other order the animation would grow
        // towards zero and the coin would stay invisible.
        startScale = _transform.localScale;
        _transform.localScale = Vector3.zero;
        StartCoroutine(ScaleAnimation());
    }

    private IEnumerator ScaleAnimation()
    {
        float t = 0f;
        do
        {
            t += Time.deltaTime;
            // Vector3.Lerp clamps the fraction, so the frame where t passes coinPopTimer lands
            // exactly on the captured scale.
            _transform.localScale = Vector3.Lerp(Vector3.zero, startScale, t / coinPopTimer);
            yield return 0;
        } while (t < coinPopTimer);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Boy")
        {
            gameData.AudioManager.PlayCoinCollect();
            Transform boyTransform = other.gameObject.transform;
            // The effect is parented to the boy, so it follows him after the coin is gone.
            Instantiate(gameData.CoinPickParticle, boyTransform.position, Quaternion.identity, boyTransform);
            Destroy(gameObject);
        }
    }


}
