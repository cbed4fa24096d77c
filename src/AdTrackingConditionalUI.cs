/*
 * Stores two inspector-assigned GameObject lists split by ad-tracking state, with no code here
 * acting on them.
 */
using UnityEngine;

public class AdTrackingConditionalUI : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _objectsDisabledIfAdTracking;

    [SerializeField]
    private GameObject[] _objectsDisabledIfNotAdTracking;

}
