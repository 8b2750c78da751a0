// Test helpers: the engine reset, the start's scenes and commands, as the program joins them.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static string _server;

    /// <summary>Resets the engine (empty prefs) and runs the start as Main does, up to the lobby.</summary>
    public static void Lobby()
    {
        EngineHost.Reset();
        Scenes.RegisterAll();
        EngineHost.LoadScene("Logo");
        EngineHost.Run(Time.fixedDeltaTime);
        EngineHost.LoadScene("0_Intro");
        EngineHost.Run(2 * Time.fixedDeltaTime);
    }

    /// <summary>From the lobby, mission N's button (1000: the Infinite Fire button of the list's
    /// second group), then the battle until it plays (dialog skipped). prefs runs before the lobby reloads.</summary>
    public static void Battle(int mission, Action prefs = null)
    {
        Lobby();
        PlayerPrefs.SetInt("MissionInfo_" + mission, 0);
        prefs?.Invoke();
        EngineHost.LoadScene("0_Intro"); // the lobby again, its mission buttons reading the prefs
        Do("wait 0.04");
        if (mission == 1000)
        {
            Do("click Bn_ChangeList");
            Do("click Bn_InfiniteFire");
        }
        else Do("click Bn_Mission_" + mission);
        Do("wait 5");
        if (GameObject.Find("Bn_DialogSkip") != null) Do("click Bn_DialogSkip");
        Do("wait 5");
    }

    /// <summary>Starts the server stand-in once, on a free port, and forgets its data.</summary>
    public static void Server()
    {
        if (_server == null)
        {
            _server = GameServer.StartOnFreePort();
            Environment.SetEnvironmentVariable("SERVER_URL", _server);
        }
        GameServer.Clear();
    }

    public static string Do(string command) => Commands.Execute(command);
    public static GameObject Find(string name) => EngineHost.FindAny(name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static void NoErrors() => Assert.Empty(EngineHost.Errors);
}
