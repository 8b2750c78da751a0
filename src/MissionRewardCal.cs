/*
 * Computes mission experience and coin rewards from the mission number and star count.
 */
using UnityEngine;

public class MissionRewardCal : MonoBehaviour
{
    public static float MissionExp(int _missionNum, int _star)
    {
        // Mission 4 with 3 stars: 4^1.5 = 8, so 24 exp.
        float _exp = Mathf.Pow(_missionNum, 1.5f) * _star;

        return _exp;
    }

    public static int MissionCoin(int _missionNum, int _star)
    {
        // The cast truncates rather than rounds: 4^1.2 ≈ 5.28, times 3 ≈ 15.8, gives 15 coins.
        int _coin = (int)(Mathf.Pow(_missionNum, 1.2f) * _star);

        return _coin;
    }
}
