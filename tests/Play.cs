using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scene, the engine and the saved data are one per process, as in the game: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene as a player starts the game, with what it prints kept for the test.
/// </summary>
public static class Play
{
    public static StringWriter Printed { get; private set; }

    public static GameData Data
    {
        get { return UnityEngine.Object.FindObjectOfType<GameData>(); }
    }

    /// <summary>A first start: no saved data.</summary>
    public static GameData NewPlayer(bool android = false)
    {
        PlayerPrefs.DeleteAll();
        return Start(android);
    }

    /// <summary>A start with saved progress past the onboarding, at the given level.</summary>
    public static GameData Returning(int level, bool android = false)
    {
        PlayerPrefs.DeleteAll();
        UserData saved = new UserData();
        saved.level = level;
        saved.onBoardingPassed = true;
        saved.dataVersion = 3;
        PlayerPrefs.SetString(UserData.USER_DATA_KEY, JsonUtility.ToJson(saved));
        return Start(android);
    }

    public static GameData Start(bool android = false)
    {
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        UnityEngine.Random.InitState(7);
        Printed = new StringWriter();
        Console.SetOut(Printed);
        Scene.Build();
        return Data;
    }

    /// <summary>Runs frames until the condition holds or the seconds of game time run out.</summary>
    public static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0f; t < seconds; t += Commands.FrameSeconds)
        {
            if (condition())
            {
                return true;
            }
            Commands.Wait(Commands.FrameSeconds);
        }
        return condition();
    }

    /// <summary>How many times the text has been printed since the start.</summary>
    public static int Count(string text)
    {
        return Regex.Matches(Printed.ToString(), Regex.Escape(text)).Count;
    }

    /// <summary>
    /// Swipes as a player spins the bat: presses, drags 160 px towards the middle of the lane and
    /// holds for a second, lets go, and again; until the condition holds or the seconds of game
    /// time run out.
    /// </summary>
    public static bool Swing(Func<bool> condition, float seconds)
    {
        int direction = 1;
        for (int frame = 0; frame * Commands.FrameSeconds < seconds; frame++)
        {
            if (condition())
            {
                break;
            }
            int phase = frame % 60;
            if (phase == 0)
            {
                direction = Data.Boy.transform.position.x > 0f ? -1 : 1;
                Commands.Pointer(true, 540f, 500f);
            }
            else if (phase == 2)
            {
                Commands.Pointer(true, 540f + direction * 160f, 500f);
            }
            else if (phase == 59)
            {
                Commands.Pointer(false, 540f, 500f);
            }
            Commands.Wait(Commands.FrameSeconds);
        }
        Commands.Pointer(false, 540f, 500f);
        return condition();
    }
}
