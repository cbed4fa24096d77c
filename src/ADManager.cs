/*
 * Keeps one persistent ADManager that routes ad, vibration and analytics requests to
 * AndroidManager on Android or IOSManager on iOS, and republishes native callback strings through
 * EventManager. On any other platform, OpenAd and IsAdReady answer at once with a synthetic
 * "<adName>_video_success/_fail" or "<adName>_ready_success/_fail" event, chosen by the static
 * isAdOpen and isAdReady flags, so listeners get a reply in the editor too. Awake keeps the first
 * instance across scene loads and destroys later copies. On Android, Awake also initializes the
 * bridge. Update turns the Escape key into either the native exit dialog or an ExitPanel prefab
 * plus an "exit_game" ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ADManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake. Because it is static it outlives scene loads, so any later ADManager
    /// sees it and destroys itself.
    /// </summary>
    private static bool isExist = false;
    /// <summary>
    /// Guards the fallback exit path so repeated Escape presses spawn only one ExitPanel. Update
    /// only ever sets it to true.
    /// </summary>
    public static bool isExistExitPanel = false;

    public static bool isADVer = false;
    public static bool isTestVer = false;

    /// <summary>
    /// Used only off Android and iOS, where it chooses whether IsAdReady answers with the
    /// ready-success or the ready-fail event.
    /// </summary>
    public static bool isAdReady=true;
    /// <summary>
    /// Used only off Android and iOS, where it chooses whether OpenAd answers with the
    /// video-success or the video-fail event.
    /// </summary>
    public static bool isAdOpen=true;

    private static ADManager _instance;

    public static ADManager Instance
    {
        get
        {
            // Awake normally assigns _instance, so this branch runs only when Instance is read
            // before any ADManager has woken; it finds the scene's one.
            if (_instance == null) 
            {
                _instance = FindObjectOfType<ADManager>();
            }
            return _instance;
        }

    }

    void Update()
    {
        // Unity reports the Android back button as KeyCode.Escape, so this branch handles both.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            Debug.Log("exitttttttttIsSupportExit");
            // IsSupportExit returns false whenever the Android bridge is not initialized, so every
            // other platform takes the ExitPanel branch.
            if (AndroidManager.IsSupportExit()) 
            {
                AndroidManager.OpenExitGame();
            } else
            {
                if (isExistExitPanel == false)
                {
                    isExistExitPanel = true;
                    Instantiate(Resources.Load<GameObject>("ExitPanel"));
                    // Outside Android and iOS, with isAdOpen true, this immediately dispatches
                    // "exit_game_video_success".
                    Instance.OpenAd("exit_game");
                }
            }
        }

    }
    void Awake()
    {
        if (!isExist) 
        {
            DontDestroyOnLoad(this.gameObject);
            isExist = true;
            _instance = this;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the platform check below still runs
            // for a duplicate.
            Destroy(this.gameObject);
        }
        // AndroidManager methods do nothing until Init has stored the current activity.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.Init();
        }

    }

    // Use this for initialization


    void Start()
    {

    }
    /// <summary>
    /// 收到SDK的广告查询结果
    /// </summary>
    /// <param name="param"></param>
    public void AdCheckCallBack(string param) 
    {
        // The native string becomes the event name verbatim, so it must exactly match a name
        // registered with AddEventListener or no listener runs.
        EventManager.GetInstance.DispatchEvent(param);
        Debug.Log("ADManager:AdCheckCallBack->" + param);
    }
    /// <summary>
    /// 收到第三方视频SDK回调
    /// </summary>
    /// <param name="param"></param>
    public void VideoCallBack(string param)
    {
        EventManager.GetInstance.DispatchEvent(param);
        Debug.Log("ADManager:VideoCallBack->" + param);
    }
    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="adName"></param>
    public void OpenAd(string adName)
    {
        // The platform is checked first, and the isAdOpen flag only decides the synthetic reply
        // when neither native bridge applies.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenAd(adName);
        }else if (Application.platform == RuntimePlatform.IPhonePlayer) 
        {
            IOSManager.OpenAd(adName);
        }else if(isAdOpen)
        {
            // For example, OpenAd("revive") dispatches "revive_video_success" to listeners
            // registered under that exact name.
            EventManager.GetInstance.DispatchEvent(adName + "_video_success");
        } else
        {
            EventManager.GetInstance.DispatchEvent(adName + "_video_fail");
        }
        Debug.Log("ADManager:OpenAd->adName is " + adName);
    }
    /// <summary>
    /// 关闭广告
    /// </summary>
    /// <param name="adName"></param>
    public void CloseAd(string adName)
    {
        // There is no fallback event for closing, so other platforms only log.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.CloseAd(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.CloseAd(adName);
        }
        Debug.Log("ADManager:CloseAd->adName is " + adName);
    }
    /// <summary>
    /// 检查是否有可显示的广告
    /// </summary>
    /// <param name="adName"></param>
    public void IsAdReady(string adName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.IsAdReady(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.IsAdReady(adName);
        } else if (isAdReady)
        {
            // For example, IsAdReady("banner") dispatches "banner_ready_success".
            EventManager.GetInstance.DispatchEvent(adName + "_ready_success");
        } else
        {
            EventManager.GetInstance.DispatchEvent(adName + "_ready_fail");
        }
        Debug.Log("ADManager:IsAdReady->adName is " + adName);
    }
    /// <summary>
    /// 震动
    /// </summary>
    public void ShockPhone()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.ShockPhone();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.ShockPhone();
        }
    }
    /// <summary>
    /// 统计事件
    /// </summary>
    /// <param name="eventId"></param>
    public void TJCustomEvent(string eventId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent(eventId);
        }
    }
    /// <summary>
    /// 统计事件
    /// </summary>
    /// <param name="eventId"></param>
    public void TJCustomEvent(string eventId, string label)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId, label);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // C functions cannot be overloaded, so the iOS bridge exposes the two-argument form
            // under its own name.
            IOSManager.TJCustomEvent2(eventId, label);
        }
    }
}
