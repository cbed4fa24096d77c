/*
 * Wraps calls from C# into the running Android activity through AndroidJavaObject. Init must run
 * first, because it reads UnityPlayer.currentActivity into a static field. Until then every method
 * skips the call and returns its default: 0, false or a placeholder string. Each method forwards
 * its arguments to a Java method named by a string literal, so the activity must define that name
 * with matching parameter types. Only IsSupportExit, GetGiftCtrlFlagUse, IsMoreGameBtn, GetIconURL
 * and GetIconCount return a value from Java, and the rest fire and forget.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AndroidManager : MonoBehaviour
{


	static AndroidJavaClass m_unityPlayer;  // 定义一个安卓类
	/// <summary>
	/// Stays null until Init runs. Every null check below keys off it, which turns these calls into
	/// no-ops on platforms where Init never runs.
	/// </summary>
	static AndroidJavaObject m_curActivity;  // 定义一个安卓类

	public static void Init()
	{
		// 初始化安卓motherClass各项字段
		m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// currentActivity is the static field Unity's player class sets to the activity hosting
		// the game.
		m_curActivity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}

	//请求广告状态
	public static void IsAdReady(string nameAd)
    {
		
        if (m_curActivity != null)
			m_curActivity.Call("isAdReady",  nameAd);
	}
	//显示广告
	public static void OpenAd(string nameAd)
    {
		if (m_curActivity != null)
			m_curActivity.Call("openAd", nameAd);
	}
	//隐藏广告
	public static void CloseAd(string nameAd )
    {
		if (m_curActivity != null)
			m_curActivity.Call("closeAd", nameAd);
	}
	/// <summary>
	/// 使用CDKey
	/// </summary>
	/// <param name="dhm"></param>
	public static void UseCDKey(string dhm)
    {
        if (m_curActivity != null)
            m_curActivity.Call("useCDKey", dhm);
    }

	/// <summary>
	/// Returns 0 when Init has not run.
	/// </summary>
	public static int GetGiftCtrlFlagUse(int giftId)
    {
		int result = 0;
		if (m_curActivity != null)
			result = m_curActivity.Call<int>("getGiftCtrlFlagUse", giftId);
		
		return result;
	}

	public static void OpenExitGame() 
	{
		if (m_curActivity != null)
			m_curActivity.Call("openExitGame");
	}

	/// <summary>
	/// The false default sends ADManager to its own ExitPanel instead of the native dialog.
	/// </summary>
	public static bool IsSupportExit()
	{
		bool result = false;
		if (m_curActivity != null)
			result = m_curActivity.Call<bool>("isSupportExit");
		return result;
	}

	public static void OpenActivityPage() 
	{
		if (m_curActivity != null)
			m_curActivity.Call("openActivity");
	}
	public static void OpenActivityNotice() 
	{
		if (m_curActivity != null)
			m_curActivity.Call("openActivityNotice");
	}
	public static void OpenRank() 
	{
		if (m_curActivity != null)
			m_curActivity.Call("openRank");
	}
	public static void OpenUserAgreement() 
	{
		if (m_curActivity != null)
			m_curActivity.Call("openUserAgreement");
	}

	public static void OrderPay(int payId) 
	{
		if (m_curActivity != null)
			m_curActivity.Call("orderPay", payId);
	}
	/// <summary>
	/// All three overloads call the same Java name, and the argument count and types pick which
	/// Java overload runs.
	/// </summary>
	public static void OrderPay(int payId, string userData) 
	{
		if (m_curActivity != null)
			m_curActivity.Call("orderPay", payId, userData);
	}
	public static void OrderPay(int payId, int price, string userData)
	{
		if (m_curActivity != null)
			m_curActivity.Call("orderPay", payId, price, userData);
	}

	public static bool IsMoreGameBtn()
	{
		bool result = false;
		if (m_curActivity != null)
			result = m_curActivity.Call<bool>("isMoreGameBtn");
		return result;
	}
	public static void OpenMoreGame() 
	{
		if (m_curActivity != null)
			m_curActivity.Call("openMoreGame");
	}
	//gms数据统计
	public static void TJCustomEvent(string eventId) 
	{
		if (m_curActivity != null)
			m_curActivity.Call("TJCustomEvent", eventId);
	}
	//gms数据统计
	public static void TJCustomEvent(string eventId, string label) 
	{
		if (m_curActivity != null)
			m_curActivity.Call("TJCustomEvent",eventId, label);
	}
    //震动
    public static void ShockPhone() 
    {
		if (m_curActivity != null)
			m_curActivity.Call("ShockPhone");
	}
	//记录点击事件
	public static void OnIconClicked(int id) 
	{
		if (m_curActivity != null)
			m_curActivity.Call("OnIconClicked", id);
	}
	//获得图鞥的URL
	public static string GetIconURL(int id) 
	{
		// Without an activity, the caller gets this placeholder text rather than null.
		string result = "the iconURL is null...";
		if (m_curActivity != null)
			result = m_curActivity.Call<string >("GetIconURL", id);

		return result;
	}
	//获得图鞥数量
	public static int GetIconCount(){
		// Reports zero icons when Init has not run.
		int result = 0;
		if (m_curActivity != null)
			result = m_curActivity.Call<int >("GetIconCount");
		
		return result;
	}

	/// <summary>
	/// 程序直接退出，无弹框无广告无回调
	/// </summary>
	public static void ApplicationExit(){
		
        if (m_curActivity != null)
			m_curActivity.Call("ApplicationExit");
	}

}
