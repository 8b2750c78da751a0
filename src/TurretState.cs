/// <summary>
/// Per-turret stats as parallel arrays indexed by turret id, two entries each.
/// </summary>
public class TurretState
{
    public static int[] _hpMax = { 100, 150 };
    public static int[] _damage = { 25, 30 };
    public static float[] _attackCoolTime = { 1.1f, 1.5f };
    public static float[] _lifeTime = { 3, 5 };
    public static float[] _speed = { 450, 700 };
}
