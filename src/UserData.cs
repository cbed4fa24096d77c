/*
 * Saved player fields on top of SecureData's dataVersion, with defaults of level 1 and sound and
 * vibration on.
 */
using UnityEngine;

public class UserData : SecureData
{
    public int session;
    public int level = 1;
    public int bestScore;
    public bool sound = true;
    public bool vibration = true;
    public bool onBoardingPassed;

    public static string USER_DATA_KEY = "USER_DATA";
}
