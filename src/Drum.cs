/*
 * A destructible drum. GoStart restores full health, picks the explosion effect by _id and gives
 * _damage to the explosion trigger. Each DamageHit removes exactly 1 hp whatever the weapon, so
 * _hpMax 3 takes three hits.
 */
using UnityEngine;

public partial class Drum : MonoBehaviour {

	public int _id;
	public float _hp;
	public float _hpMax;
	public int _damage;
	public GameObject _fxExplosion;
	public GameObject _explosionBox;

	bool _isDeath;

	void Start ()
	{
	
	}

	void GoStart ()
	{
		_hp = _hpMax;
		_fxExplosion = PlayScene._playScene._drumFxLink._object[_id];
		_explosionBox.GetComponent<TriggerExplosion>()._damage = _damage;
	}

	void DamageHit (int _weaponId)
	{
		int _power = 1;
		_hp -= _power;
		if (_hp <= 0 && !_isDeath) {
			_isDeath = true;
			_hp = 0;
			GetComponent<Collider>().enabled = false;

			CallFx(_fxExplosion, 5);

			// The explosion box is moved out from under the drum so it outlives the drum's
			// Destroy, and it is removed 0.5 s later.
			_explosionBox.transform.SetParent(PlayScene._playScene.transform.parent);
			_explosionBox.SetActive(true);
			
			PlayScene._playScene.SoundFxCreate(10);
			
			Destroy(_explosionBox, 0.5f);
			Destroy(gameObject);
		}
	}

	void CallFx (GameObject _obj, float _time)
	{
		GameObject
			_objFx = Instantiate (_obj);
		_objFx.transform.SetParent(transform.parent);
		_objFx.transform.localPosition = transform.localPosition;
		_objFx.transform.localScale = Vector3.one;
		_objFx.SetActive(true);
		Destroy (_objFx, _time);
	}
}
