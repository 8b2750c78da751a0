// The start's scene list: each scene's set-up, as the editor's build settings hold them.
using UnityEngine;

public static class Scenes
{
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("Logo", LobbySetup.Logo);
        EngineHost.RegisterScene("0_Intro", LobbySetup.Intro);
        EngineHost.RegisterScene("1_BattlePlay", BattleSetup.Battle);
    }
}
