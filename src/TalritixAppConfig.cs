/*
 * Holds static app-wide settings: two links, two timing constants in seconds, product identifier
 * lists for consumable and non-consumable purchases, and an app identifier.
 */
using System.Collections.Generic;

public static class TalritixAppConfig
{
	public const string FB_URL = "https://fb.me/examplestudio";
	public static readonly string RATE_URL = "market://details?id=com.example.carousel";

	/// <summary>
	/// 7200 seconds equals two hours.
	/// </summary>
	public const int REWARD_DELAY_IN_SECONDS = 7200;
	public const int ADS_FREQUENCY_IN_SECONDS = 40;
	public static List<string> IAP_CONSUMABLES = new List<string>()
	{
		"consumable_id_1",
		"consumable_id_2",
		"consumable_id_3",
	};

	public static List<string> IAP_NON_CONSUMABLES = new List<string>()
	{
		"no_ads_1",
		"no_ads_2",
		"another_NON_consumable_id",
	};

    public const string APP_ID = "YOUR_APP_ID";
}
