// The start: plays the part of the engine's editor and player (see ENGINE.md). It starts the
// server stand-in, reads the prefs, loads "Logo" and then "0_Intro", and takes commands on
// standard input until `quit` or the end of the input.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefsFile = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        string server = Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://127.0.0.1:18080";
        GameServer.Start(server);
        EngineHost.LogWritten += Console.WriteLine;
        EngineHost.LoadPrefs(prefsFile);
        Scenes.RegisterAll();
        EngineHost.LoadScene("Logo");
        EngineHost.Run(Time.fixedDeltaTime);
        EngineHost.LoadScene("0_Intro");
        // Two frames: the lobby's Start calls, then the Start of what they create (the mission buttons).
        EngineHost.Run(2 * Time.fixedDeltaTime);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                string output = Commands.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + e.Message);
            }
        }
        EngineHost.SavePrefs(prefsFile);
        GameServer.Stop();
        return 0;
    }
}
