/*
 * Static helpers that open external pages through Application.OpenURL: a rating address from
 * TalritixAppConfig and a fixed social page.
 */
using UnityEngine;

public static class RoutingUtils
{
    public static void RequestRate()
    {
        Application.OpenURL(TalritixAppConfig.RATE_URL);
    }

    public static void RequestFacebook()
    {
        Application.OpenURL("https://fb.me/malvogames");
    }
}
