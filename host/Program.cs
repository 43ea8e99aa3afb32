using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for the game's scenes, driven by typed commands from the
/// script files given, then from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TownGame");
        var scripts = new System.Collections.Generic.List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) dataPath = args[++i];
            else scripts.Add(args[i]);
        }
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;

        Commands commands = new Commands();
        commands.Start();
        foreach (string script in scripts)
        {
            foreach (string line in File.ReadLines(script))
            {
                if (line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
                commands.Run(line);
                if (commands.Quit) return 0;
            }
        }
        string input;
        while (!commands.Quit && (input = Console.ReadLine()) != null)
            commands.Run(input);
        return 0;
    }
}
