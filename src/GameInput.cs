/*
 * Turns a horizontal pointer drag into left and right moves of the game's Boy, plays a woosh sound
 * while the drag keeps producing moves, and forwards UI button presses to GameCore. Dragging works
 * only while canControl is set. ConnectController sets it; DisconnectController clears it and
 * keeps clearing it every 0.2 seconds until the next connect. Alongside this it runs a rewarded-ad
 * flow through ADManager and EventManager. On enable and on start it asks whether the ad is ready
 * and shows PickButton on success; after a successful video it unlocks a character and moves to
 * the next level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInput : MonoBehaviour
{
	/// <summary>
	/// Both finger positions are viewport points, so x runs from 0 at the left screen edge to 1 at
	/// the right.
	/// </summary>
	[SerializeField]	
	private Vector3 fingerCurrentPosition;
	[SerializeField]				
	private Vector3 fingerStartPosition;

	private GameCore gameCore;
	private GameData gameData;

	/// <summary>
	/// canControl gates new drags, controling marks a drag in progress, and wooshPlaying keeps the
	/// woosh sound from being started twice.
	/// </summary>
	[SerializeField]	
	private bool canControl, controling, wooshPlaying;

	/// <summary>
	/// Handle of the repeating re-disconnect coroutine, kept so ConnectController and later
	/// disconnects can stop it.
	/// </summary>
	private Coroutine disconnectControllerDelayed;

	public GameObject PickButton, GiveUpBtn;

	/// <summary>
	/// Listens for the video result events of the first ad name; both video handlers unregister
	/// these listeners when they run.
	/// </summary>
	public void initEventOpen()
	{
		EventManager.GetInstance.AddEventListener (AdNames[0]+"_video_success",new Event_CallBack (video_success));
		EventManager.GetInstance.AddEventListener (AdNames[0] +"_video_fail",new Event_CallBack (video_fail));
	}
	public void removeEventOpen()
	{
		EventManager.GetInstance.RemoveEventListener (AdNames[0] +"_video_success",new Event_CallBack (video_success));
		EventManager.GetInstance.RemoveEventListener (AdNames[0] +"_video_fail",new Event_CallBack (video_fail));
	}

	/// <summary>
	/// The ready listeners are registered before asking ADManager, so a result raised during the
	/// call still finds a listener.
	/// </summary>
	void IsAdready()
	{
		initEventReady ();
		ADManager.Instance.IsAdReady (AdNames[0]);
	}
	public void OpenAd()
	{
		initEventOpen ();
		ADManager.Instance.OpenAd (AdNames[0]);
	}
	public void initEventReady()
	{
		EventManager.GetInstance.AddEventListener (AdNames[0] +"_ready_success",new Event_CallBack (check_success));
		EventManager.GetInstance.AddEventListener (AdNames[0] +"_ready_fail",new Event_CallBack (check_fail));
	}
	public void removeEventReady()
	{
		EventManager.GetInstance.RemoveEventListener (AdNames[0] +"_ready_success",new Event_CallBack (check_success));
		EventManager.GetInstance.RemoveEventListener (AdNames[0] +"_ready_fail",new Event_CallBack (check_fail));
	}

	/// <summary>
	/// Every ad event name in this class is built from this first entry plus a suffix such as
	/// _video_success or _ready_fail.
	/// </summary>
	private string[] AdNames=new string[]{"js_new"};
	void check_success(object _data)
	{
		Debug.Log ("check_success");
		PickButton.SetActive (true);
		removeEventReady ();

	}
	void check_fail(object _data)
	{
		Debug.Log ("check_fail");
		PickButton.SetActive (false);
		removeEventReady ();

	}

	/// <summary>
	/// After a watched video the button is hidden and the same unlock path runs as when
	/// UnlockCharacterButtonPressed is tapped.
	/// </summary>
	void video_success(object _data)
	{
		PickButton.SetActive (false);
		UnlockCharacterButtonPressed ();
		removeEventOpen ();

	}
	void video_fail(object _data)
	{
		removeEventOpen ();
	}
		
	void OnEnable()
	{
		IsAdready ();
	}


	void Awake()
	{
		// The tap handling and all button methods below depend on these two lookups.
		gameCore = FindObjectOfType<GameCore>();
		gameData = FindObjectOfType<GameData>(); 
	}
	void Start()
	{
		IsAdready ();
	}

	void Update()
	{
		ProcessTap();
	}

	/// <summary>
	/// Stops the pending re-disconnect first; otherwise it would clear canControl again within 0.2
	/// seconds.
	/// </summary>
	public void ConnectController()
	{
		if (disconnectControllerDelayed != null)
		{
			StopCoroutine(disconnectControllerDelayed);
		}

		canControl = true;
	}

	/// <summary>
	/// Any earlier scheduled run is stopped before a new one starts, so only one re-disconnect is
	/// pending at a time.
	/// </summary>
	public void DisconnectController()
	{	
		StopPlayWoosh();

		canControl = false;
		controling = false;

		if (disconnectControllerDelayed != null)
		{
			StopCoroutine(disconnectControllerDelayed);
		}
		disconnectControllerDelayed = StartCoroutine(DisconnectControllerDelayed());
	}


	/// <summary>
	/// Calls DisconnectController again after 0.2 seconds, which schedules another run, so control
	/// keeps being cleared until ConnectController stops it.
	/// </summary>
	private System.Collections.IEnumerator DisconnectControllerDelayed()
	{
		yield return new WaitForSeconds(0.2f);
		DisconnectController();
	}

	/// <summary>
	/// Stops the sound only if this component started it, keeping the AudioManager start and stop
	/// calls paired.
	/// </summary>
	public void StopPlayWoosh()
	{
		if (!wooshPlaying)
			return;

		gameData.AudioManager.StopPlayWoosh();
		wooshPlaying = false;
	}

	void ProcessTap()
	{
		// A new drag starts only while control is connected; both positions begin at the press
		// point.
		if (Input.GetMouseButtonDown(0) && canControl)
		{
			controling = true;		
			fingerCurrentPosition = fingerStartPosition = GetMousePositionOnScreen(); 
		}

		if (Input.GetMouseButton(0))
		{
			if (controling)
			{
				fingerCurrentPosition = GetMousePositionOnScreen();

				// Compares horizontal distance from the reference point against the threshold in
				// viewport units. Example: threshold 0.05, start x 0.40 and finger x 0.46 give
				// 0.06, so the boy moves right and the start becomes 0.385.
				if (Mathf.Abs(Mathf.Abs(fingerCurrentPosition.x) - Mathf.Abs(fingerStartPosition.x)) >= gameData.InpurMinFingerDistanceToMove)
				{	if (fingerCurrentPosition.x > fingerStartPosition.x)
					{
						gameData.Boy.MoveRight();
						// The start point is reset to 1.5 thresholds behind the finger, so a held
						// finger keeps the boy turning this way. With a threshold of 0.1, a move
						// to the left needs 0.25 back to the left in one frame.
						fingerStartPosition = fingerCurrentPosition - Vector3.right * gameData.InpurMinFingerDistanceToMove * 1.5f;
					}
					else
					{
						gameData.Boy.MoveLeft();
						// Vector3.left is negative x, so subtracting it puts the reference point
						// 1.5 thresholds to the right of the finger.
						fingerStartPosition = fingerCurrentPosition  - Vector3.left * gameData.InpurMinFingerDistanceToMove * 1.5f;
					}

					// After a move the reference sits 1.5 thresholds away, so a still finger
					// crosses the threshold again every frame and the woosh keeps playing.
					if (!wooshPlaying)
					{
						gameData.AudioManager.StartPlayWoosh();
						wooshPlaying = true;
					}
				}
				else 
				{
					// Reached when the finger is within one threshold of the reference point.
					// After a move, that means it went back between 0.5 and 2.5 thresholds.
					StopPlayWoosh();
				}
			}
			else
			{
				// A held button with no active drag, such as one pressed while control was
				// disconnected, keeps the woosh off.
				StopPlayWoosh();
			}
		}


		// If control was disconnected mid-drag, controling is already false, so only the sound
		// needs stopping.
		if (Input.GetMouseButtonUp(0))
		{
			if (canControl)
			{
				controling = false;
			}
			StopPlayWoosh();
		}
	}

	/// <summary>
	/// ScreenToViewportPoint divides by the screen size, so the move threshold is a fraction of
	/// screen width; z passes through unchanged.
	/// </summary>
	Vector3 GetMousePositionOnScreen()
	{
		return Camera.main.ScreenToViewportPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z));
	}	

	public void PlayButtonPressed()
	{
		gameCore.PlayButton();
	}

	public void RestartButtonPressed()
	{
		gameCore.RestartButton();
	}

	public void NextLevelButtonPressed()
	{
		gameCore.NextLevelButton();
	}

	/// <summary>
	/// Grants the unlocked character before advancing to the next level.
	/// </summary>
	public void UnlockCharacterButtonPressed()
	{
		gameCore.GetUnlockedCharacterButton();
		gameCore.NextLevelButton();
	}

	public void SoundButtonPressed()
	{
		gameCore.SoundButton();
	}

	public void VibrationButtonPressed()
	{
		gameCore.VibrationButton();
	}

    public void SettingsButtonPressed() 
    {
        gameCore.SettingsButton();
    }
    
    public void NoAdsButtonPressed()
    {
        gameCore.NoAdsButton();
    }

    public void RestorePurchasesButtonPressed()
    {
        gameCore.RestorePurchasesButton();
    }
    
    public void GDPRButtonPressed()
    {
        gameCore.GDPRButton();
    }


	public void RewardedVideoButton ()
	{
		gameCore.ShowRewardedVideoResurrect ();
	}

	public void SkipButton ()
	{
		gameCore.ShowGameOverTabAfterContinue ();
	}

}
