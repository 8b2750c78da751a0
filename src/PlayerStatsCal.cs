/*
 * Static formulas turn a stat level into the stat value shown by PlayerStatsMgr; integer results
 * drop any fraction through the cast.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsCal : MonoBehaviour {

	public static int HpCal(int _lv){
		float _baseHp = 100f;
		// At level 3 this gives 100 + 9 + 3 = 112.
		float _cal = _baseHp + Mathf.Pow(_lv, 2f) + _lv;
		return (int)_cal;
	}

	public static float SpeedCal(int _lv){
		float _baseSpeed = 5.5f;
		float _cal = _baseSpeed + (_lv * 0.1f);
		return _cal;
	}

	public static int AtkCal(int _lv){
		float _baseAtk = 1f;
		// Level 4 gives 1 + 8 = 9.
		float _cal = _baseAtk + Mathf.Pow(_lv, 1.5f);
		return (int)_cal;
	}

	public static int HeadStatsCal(int _lv){
		float _baseHeadStats = 1f;
		float _cal = _baseHeadStats + Mathf.Pow(_lv, 0.9f);
		return (int)_cal;
	}
}
