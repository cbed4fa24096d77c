/*
 * Declares native functions linked into the iOS app. "__Internal" makes Unity resolve them from
 * code compiled into the app binary rather than from a separate library. Each declaration must
 * match an exported C function of the same name. Because C cannot overload, multi-argument
 * variants carry suffixes such as TJCustomEvent2 and OrderPay2. These calls only resolve on an iOS
 * device, which is why ADManager checks the platform before using them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Runtime.InteropServices;
public class IOSManager : MonoBehaviour
{
    [DllImport("__Internal")]

    public static  extern void OpenAd(string adName);

    [DllImport("__Internal")]
    public static  extern void CloseAd(string adName);

    [DllImport("__Internal")]
    public static  extern void IsAdReady(string adName);

    [DllImport("__Internal")]
    public static  extern void ShockPhone();


    //gms数据统计
    [DllImport("__Internal")]
    public static extern void TJCustomEvent(string eventId);



    //gms数据统计
    [DllImport("__Internal")]
    public static extern void TJCustomEvent2(string eventId, string label);

    [DllImport("__Internal")]
    public static extern void OrderPay(int payId);

    [DllImport("__Internal")]
    public static extern void OrderPay2(int payId, string userData);

    [DllImport("__Internal")]
    public static extern void OrderPay3(int payId, int price, string userData);


    //兑换码
    [DllImport("__Internal")]
    public static extern void UseCDKey(string dhm);


    [DllImport("__Internal")]
    public static extern int GetGiftCtrlFlagUse(int giftId);

    //活动页
    [DllImport("__Internal")]
    public static extern void OpenActivityPage();


    //活动公告页
    [DllImport("__Internal")]
    public static extern void OpenActivityNotice();

    //排行榜
    [DllImport("__Internal")]
    public static extern void OpenRank();

    //用户条例
    [DllImport("__Internal")]
    public static extern void OpenUserAgreement();



   
}
