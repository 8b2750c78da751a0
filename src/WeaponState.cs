/*
 * Static stat tables for the six weapons, all indexed by weapon id 0 to 5, plus level-based
 * formulas.
 */
using UnityEngine;

public class WeaponState
{
    public static int[] _bulletMax = { 16, 7, 1, 5, 31, 19 };
    public static int[] _damage = { 3, 7, 20, 15, 4, 5 };
    public static int[] _speed = { 2000, 2000, 1900, 1500, 2000, 1800 };
    public static float[] _attackCoolTime = { 0.1f, 0.2f, 0.7f, 0.5f, 0.2f, 0.2f };
    public static float[] _reloadTime = { 1.1f, 0.6f, 0.7f, 1.3f, 1.7f, 1.9f };
    public static float[] _changeTime = { 0.1f, 0.1f, 0.2f, 0.2f, 0.3f, 0.3f };
    public static float[] _lifeTime = { 0.3f, 0.5f, 0.4f, 0.6f, 0.3f, 0.7f };
    public static string[] _name = { "Handgun", "Revolver", "Twobarrel", "Shotgun", "Mac10", "M4" };

    /// <summary>
    /// Adds one round per level; weapon 4 at level 2 gives 31 + 2 = 33.
    /// </summary>
    public static int MagazineCal(int _id, int _lv)
    {
        int _bulletBase = _bulletMax[_id];
        int _bullet = _bulletBase + _lv;
        return _bullet;
    }

    /// <summary>
    /// Adds level^1.1 to the base and truncates: weapon 0 at level 10 gives 3 + 12.59 = 15; level 0
    /// returns the base.
    /// </summary>
    public static int AtkCal(int _id, int _lv)
    {
        float _atkBase = _damage[_id];
        float _atk = _atkBase + Mathf.Pow(_lv, 1.1f);

        return (int)_atk;
    }
}
