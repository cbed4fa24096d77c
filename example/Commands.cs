using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The command interpreter: runs frames, feeds the pointer and keys, calls what a wired UI button
/// calls, and prints the screen. Works on the scene Scene.Build made; with Paced off (the default)
/// frames run as fast as they can, for tests.
/// </summary>
public static class Commands
{
    public const float FrameSeconds = 1f / 60f;

    /// <summary>When on, `wait` keeps to real time (the interactive program).</summary>
    public static bool Paced;

    private static bool held;
    private static Vector3 pointer;

    /// <summary>
    /// Runs one command line (`#` starts a comment); returns false when it asks to quit.
    /// </summary>
    public static bool Run(string line)
    {
        int comment = line.IndexOf('#');
        if (comment >= 0)
        {
            line = line.Substring(0, comment);
        }
        line = line.Trim();
        if (line.Length == 0)
        {
            return true;
        }
        try
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "wait":
                    Wait(ParseFloat(words[1]));
                    break;
                case "down":
                    Pointer(true, ParseFloat(words[1]), ParseFloat(words[2]));
                    break;
                case "move":
                    Pointer(held, ParseFloat(words[1]), ParseFloat(words[2]));
                    break;
                case "up":
                    Pointer(false, pointer.x, pointer.y);
                    break;
                case "key":
                    Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    break;
                case "call":
                    string[] parts = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                    Call(parts[1], parts.Length > 2 ? parts[2] : null);
                    break;
                case "show":
                    Console.Write(Screen());
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
        {
            Console.WriteLine("bad command: " + line);
        }
        return true;
    }

    /// <summary>Runs the frames of the given seconds, 60 a second.</summary>
    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / FrameSeconds);
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 1; i <= frames; i++)
        {
            Engine.Step(FrameSeconds);
            if (Paced)
            {
                int ahead = (int)(i * FrameSeconds * 1000.0 - clock.Elapsed.TotalMilliseconds);
                if (ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }
    }

    /// <summary>The pointer in screen pixels (1080 × 1920, origin bottom left), for the next frames.</summary>
    public static void Pointer(bool isHeld, float x, float y)
    {
        held = isHeld;
        pointer = new Vector3(x, y, 0f);
        Input.SetPointer(held, pointer);
    }

    /// <summary>Presses the key for one frame, and runs that frame.</summary>
    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Wait(FrameSeconds);
    }

    /// <summary>
    /// What a wired button, toggle or input field does: calls Type.Member on the scene's active
    /// object of that type with at most one int, float, bool or text argument; or sets (prints
    /// without an argument) a public static field, or calls a public static method.
    /// </summary>
    public static void Call(string target, string argument)
    {
        int dot = target.IndexOf('.');
        Type type = dot > 0 ? FindType(target.Substring(0, dot)) : null;
        if (type == null)
        {
            Console.WriteLine("call: no type " + target);
            return;
        }
        string member = target.Substring(dot + 1);
        FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Static);
        if (field != null)
        {
            if (argument == null)
            {
                Console.WriteLine(target + " = " + field.GetValue(null));
            }
            else
            {
                field.SetValue(null, Convert(argument, field.FieldType));
            }
            return;
        }
        MethodInfo method = null;
        foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
        {
            if (m.Name == member && m.GetParameters().Length == (argument == null ? 0 : 1))
            {
                method = m;
                break;
            }
        }
        if (method == null)
        {
            Console.WriteLine("call: no method " + target + (argument == null ? "()" : "(arg)"));
            return;
        }
        object instance = null;
        if (!method.IsStatic)
        {
            instance = FindActive(type);
            if (instance == null)
            {
                Console.WriteLine("call: no active " + type.Name);
                return;
            }
        }
        object[] arguments = argument == null ? new object[0] : new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
        try
        {
            object result = method.Invoke(instance, arguments);
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine(target + " -> " + result);
            }
        }
        catch (TargetInvocationException e)
        {
            // As Unity logs an exception thrown by a button's handler, and goes on.
            Console.Error.WriteLine(e.InnerException);
        }
    }

    private static Type FindType(string name)
    {
        foreach (Assembly assembly in new[] { typeof(GameData).Assembly, typeof(GameObject).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.Name == name && !type.IsNested)
                {
                    return type;
                }
            }
        }
        return null;
    }

    private static object FindActive(Type type)
    {
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            return null;
        }
        foreach (MethodInfo m in typeof(UnityEngine.Object).GetMethods(BindingFlags.Public | BindingFlags.Static))
        {
            if (m.Name == "FindObjectOfType" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0)
            {
                return m.MakeGenericMethod(type).Invoke(null, null);
            }
        }
        return null;
    }

    private static object Convert(string text, Type type)
    {
        if (type == typeof(int))
        {
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
        if (type == typeof(float))
        {
            return ParseFloat(text);
        }
        if (type == typeof(bool))
        {
            return bool.Parse(text);
        }
        return text;
    }

    private static float ParseFloat(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The screen as `show` prints it: each visible panel by name, under it the visible texts and
    /// bar fills, then the state line.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        if (Scene.Canvas != null)
        {
            Walk(Scene.Canvas.transform, screen);
        }
        // Panels opened outside the canvas (the ExitPanel from Resources).
        List<Transform> others = new List<Transform>();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Transform top = text.transform;
            while (top.parent != null)
            {
                top = top.parent;
            }
            if (top.gameObject != Scene.Root && !others.Contains(top))
            {
                others.Add(top);
            }
        }
        foreach (Transform top in others)
        {
            screen.AppendLine("[" + top.gameObject.name + "]");
            Walk(top, screen);
        }
        screen.AppendLine(StateLine());
        return screen.ToString();
    }

    private static void Walk(Transform transform, StringBuilder screen)
    {
        GameObject go = transform.gameObject;
        if (!go.activeSelf)
        {
            return;
        }
        if (Scene.Panels.Contains(go))
        {
            screen.AppendLine("[" + go.name + "]");
        }
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && text.text.Length > 0)
        {
            screen.AppendLine("  " + go.name + ": " + text.text);
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && Scene.Bars.Contains(image))
        {
            screen.AppendLine("  " + go.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
        foreach (Transform child in transform)
        {
            Walk(child, screen);
        }
    }

    /// <summary>level, score, best, streak, lives, zone, the boy's x and heading, balls in flight.</summary>
    public static string StateLine()
    {
        GameData data = UnityEngine.Object.FindObjectOfType<GameData>();
        if (data == null)
        {
            return "state: no game";
        }
        string zone = data.CurrentLevel != null ? data.CurrentLevel.GetCurrentStage().ToString() : "-";
        string boy = "-";
        if (data.Boy != null)
        {
            Transform t = data.Boy.transform;
            boy = "x " + t.position.x.ToString("0.00", CultureInfo.InvariantCulture) + " heading " + (Math.Round(t.eulerAngles.y) % 360).ToString(CultureInfo.InvariantCulture);
        }
        int balls = UnityEngine.Object.FindObjectsOfType<Ball>().Length;
        return "state: level " + data.Level + ", score " + data.Score + ", best " + data.BestScore + ", streak " + data.Perfect
            + ", lives " + data.BoyCurrentLifes + ", zone " + zone + ", boy " + boy + ", balls " + balls;
    }
}
