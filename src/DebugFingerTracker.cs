/*
 * While tracking is on and the primary button is held, moves a marker to the pointer, placed
 * planeDistance units in front of the main camera. DebugConsole switches it on and off.
 */
using UnityEngine;

public class DebugFingerTracker : MonoBehaviour
{

    [SerializeField]
    private float planeDistance = 3;

    [SerializeField]
    private GameObject fingerTrackPoint;

    private RectTransform fingerRectTransform;

    private bool tracking, pressed;
    void Awake()
    {
        fingerRectTransform = fingerTrackPoint.GetComponent<RectTransform>();
        fingerTrackPoint.SetActive(false);
    }

    public void DEBUG_TrackFinger()
    {
        Vector3 screenPoint = Input.mousePosition;
        // ScreenToWorldPoint reads z as the distance from the camera, so the marker lies on a
        // plane planeDistance units ahead.
        screenPoint.z = planeDistance;
        fingerRectTransform.position = Camera.main.ScreenToWorldPoint(screenPoint);
    }

    private void Update()
    {
        if (!tracking) return;


        // The press is checked before the marker moves and the release after, so both the press
        // frame and the release frame move it.
        if (Input.GetMouseButtonDown(0))
        {           
            pressed = true;
        }

        if (pressed) DEBUG_TrackFinger();
        
        if (Input.GetMouseButtonUp(0))
        {
            pressed = false;
        }
    }

    public void DEBUG_StartFingerTracking()
    {
        tracking = true;
        fingerTrackPoint.SetActive(true);
    }

    public void DEBUG_StopFingerTracking()
    {
        tracking = false;
        fingerTrackPoint.SetActive(false);
    }
}
