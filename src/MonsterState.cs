/*
 * Per-type stat tables with seven entries each, indexed by Monster._id when GoStart loads a
 * monster's stats.
 */
using UnityEngine;

public class MonsterState {
	
	public static int[] _hpMax = new int[]	{ 120, 150, 700, 2000, 7000, 300, 30000 };
	public static int[] _attackDamage = new int[]	{ 20, 25, 50, 100, 200, 40, 500 };
	public static float[] _attackCoolTime = new float[]	{ 1, 1.5f, 2, 2, 2.5f, 1, 2 };
	public static float[] _attackRange = new float[]	{ 1.5f, 1.5f, 1.5f, 1.5f, 3f, 1.5f, 3.5f };
	public static float[] _followRange = new float[]	{ 15, 15, 15, 15, 15, 20, 20 };
	public static float[] _speed = new float[]	{ 0.04f, 0.05f, 0.04f, 0.07f, 0.03f, 0.08f, 0.05f };

	//보스용
	public static float[] _callChildMonsterDelay =  new float[]	{ 0, 0, 0, 0, 0, 0, 7f };
	/// <summary>
	/// Every other index holds zero, so a boss of another type spawns no children.
	/// </summary>
	public static int[] _callChildMonsterCount =  new int[]	{ 0, 0, 0, 0, 0, 0, 3 };

	public static int[] _monsterSkillScore =  new int[]	{ 2, 3, 10, 20, 50, 4, 150 };
}
