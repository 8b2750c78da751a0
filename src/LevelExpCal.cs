/*
 * Maps levels to cumulative experience thresholds and back, for levels 1 to 100.
 */
using UnityEngine;

public class LevelExpCal : MonoBehaviour
{
    public static float ExpCount(int _level)
    {
        // Integer arithmetic runs before the float conversion. Level 2 gives 50/49 = 1, so 10 exp;
        // level 3 gives 2, and 2^2.5 ≈ 5.66 rounds to 6, so 60.
        float _base = (_level - 1) * 50 / 49;
        float _curve = Mathf.Pow(_base, 2.5f);
        float _exp = Mathf.Round(_curve) * 10f;

        return _exp;
    }

    public static int LevelCount(float _inputExp)
    {
        // Returns the last level whose threshold is at most _inputExp. For 10 exp the loop stops
        // at level 3 (60 > 10) and returns 2; below 10 it returns 1; at or beyond level 100's
        // threshold it returns 100.
        int _level = 2;

        for (; _level <= 100; _level++)
        {
            if (ExpCount(_level) > _inputExp)
            {
                break;
            }
        }

        return _level - 1;
    }
}
