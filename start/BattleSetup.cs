// Scene set-up "1_BattlePlay" (a mission).
using UnityEngine;

public static class BattleSetup
{
    public static void Battle()
    {
        Kit.Prefabs();
    }
}
