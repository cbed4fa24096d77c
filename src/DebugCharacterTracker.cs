/*
 * While tracking is on, keeps a UI marker over the boy's screen position by converting his world
 * position to canvas-local coordinates in each Update. DebugConsole starts tracking when the
 * player is hidden and stops it when he is shown.
 */
using UnityEngine;

public class DebugCharacterTracker : MonoBehaviour
{
    [SerializeField]
    private GameObject trackPoint;
    private RectTransform trackPointRectTransform;


    private Camera _camera;
    [SerializeField]
    private RectTransform _rectTransform;

    private bool tracking = false;

    private GameData gameData;

    void Awake()
    {
        _camera = Camera.main;
        gameData = FindObjectOfType<GameData>();
        trackPoint.SetActive(false);
        trackPointRectTransform = trackPoint.GetComponent<RectTransform>();


    }

    void Update()
    {
        // Skips the frame when tracking is off or GameData has no boy yet.
        if (!tracking || gameData.Boy == null) return;

        Vector3 boyWorldPos = gameData.Boy.transform.position;

        trackPointRectTransform.localPosition = WorldToCanvasPosition(boyWorldPos);
      
    }

    public void DEBUG_StartTracking()
    {
        tracking = true;
        trackPoint.SetActive(true);
    }

    public void DEBUG_StopTracking()
    {
        tracking = false;
        trackPoint.SetActive(false);
    }

    Vector3 WorldToCanvasPosition(Vector3 worldPosition)
    {
        // Viewport coordinates run 0..1; scaling by the canvas size and subtracting size × pivot
        // makes the point pivot-relative. For example, size 1080×1920 with pivot 0.5 maps the
        // screen centre (0.5, 0.5) to (0, 0).
        Vector3 ViewportPosition = _camera.WorldToViewportPoint(worldPosition);
        Vector2 WorldObject_ScreenPosition = new Vector2(
                        ((ViewportPosition.x * _rectTransform.sizeDelta.x)),
                        ((ViewportPosition.y * _rectTransform.sizeDelta.y)));


        //now you can set the position of the ui element
        WorldObject_ScreenPosition.x -= _rectTransform.sizeDelta.x * _rectTransform.pivot.x;
        WorldObject_ScreenPosition.y -= _rectTransform.sizeDelta.y * _rectTransform.pivot.y;

        return WorldObject_ScreenPosition;
    }
}
