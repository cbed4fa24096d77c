using System;
using UnityEngine;

/// <summary>
/// Unity's part: `dotnet run --project example [-- --android] [-- --seed N]` builds the scene,
/// then reads commands from standard input (see Commands) and runs 60 frames a second in real time.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--android")
            {
                Application.platform = RuntimePlatform.Android;
            }
            else if (args[i] == "--seed" && i + 1 < args.Length)
            {
                UnityEngine.Random.InitState(int.Parse(args[++i]));
            }
        }
        Commands.Paced = true;
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line))
            {
                break;
            }
        }
    }
}
