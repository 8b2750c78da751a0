/*
 * Damages the player on entering this trigger at most once per second: _onDamage blocks further
 * hits until DelayOnDamage clears it after 1 s.
 */
using UnityEngine;
using System.Collections;

public class DamageFloor : MonoBehaviour {

	public bool _onDamage;
	public int _damage = 20;

	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.CompareTag("Player") && !_onDamage) {
			_onDamage = true;
			PlayScene._playScene._player.SendMessage("PlayerHitMonsterAttack", _damage);
			StartCoroutine(DelayOnDamage());
		}
	}

	IEnumerator DelayOnDamage ()
	{
		yield return new WaitForSeconds(1.0f);
		_onDamage = false;
	}
}
