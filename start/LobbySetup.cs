// Scene set-ups "Logo" and "0_Intro" (the lobby).
using UnityEngine;

public static class LobbySetup
{
    public static void Logo()
    {
        Kit.Obj("LogoScene", null, typeof(LogoScene));
    }

    public static void Intro()
    {
        Kit.Prefabs();
    }
}
