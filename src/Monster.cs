/*
 * Drives one enemy. It stays inert until GoStart loads its stats from MonsterState by _id and
 * links the player, the minimap marker and the effects. After that, each physics step chases the
 * player, attacks on a cooldown and, for a boss, spawns child waves. Every damage message funnels
 * into MonsterHit, which rolls the amount and shows a label and flash. On death, MonsterHit spawns
 * effects and drops, reports to PlayScene and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public partial class Monster : MonoBehaviour {

	public int _id;
	public bool _isBoss;

	public Transform target;
	public Image _hpGauge;
	public GameObject _monUi;
	public GameObject _minimapM;
	public GameObject _labelDamage;
	public GameObject _fxDead;
	public GameObject _dropItem;
	public GameObject _childMonster;

	private float _hp;
	private float _hpMax;
	
	private Animator _animator;
	private bool _onFollow;
	private Player _player;
	private bool _isDeath;
	private bool _isReady;

	private float _attackRange;
	private float _followRange;

	private bool _onAttack;
	private float _attackCoolTime;
	private int _attackDamage;

	private float _speed;

	private Rigidbody _rb;
	private Renderer _headRenderer;

	private float _callChildMonsterDelay; 
	private int _callChildMonsterCount; 
	private bool _callChildStart;

	public float smoothTimePosition = 5f;
	public float _smoothTimeRotation = 20f;
	private Vector3 _velocityPosition = Vector3.zero;

	public Material[] _monMaterials = new Material[2];


	void Awake () {
		_rb = GetComponent<Rigidbody> ();
		// This stays true until GoStart ends, so FixedUpdate and the spawn loop skip a monster
		// whose stats and references are not yet set.
		_isReady = true;
	}
	
	// Use this for initialization
	void Start () {
		//////////// 몬스터 방향 생성시 랜덤설정
		float _randomAngle = Random.Range(0, 360);
		transform.localEulerAngles += new Vector3 (0, _randomAngle, 0); 
		//////////// PlayScene 몬스터 카운트
		PlayScene._playScene._monsterCount++;
		

	}

	void GoStart(){
		////////// 미니맵 설정
		_monUi.SetActive (true);
		_minimapM =  GameObject.Find("MiniMap").GetComponent<MinimapMgr>().CreateMinimapM();
		///////// FX 설정
		ObjectLink _objLink = GameObject.Find ("MonsterFxLink").GetComponent<ObjectLink>();
		_labelDamage = _objLink._object[0];
		_fxDead = _objLink._object[1];
		///////// 몬스터 스테이터스
		_speed = MonsterState._speed [_id];
		_player = GameObject.Find ("Player").GetComponent<Player> ();
		target = _player.transform;
		_followRange = MonsterState._followRange [_id];
		_attackRange = MonsterState._attackRange [_id];
		_animator = transform.GetChild (0).GetComponent<Animator> ();
		_headRenderer = _animator.transform.GetChild (0).GetComponent<Renderer> ();
		_headRenderer.material = _monMaterials[0];
		_hpMax = _hp = MonsterState._hpMax [_id];
		_attackCoolTime = MonsterState._attackCoolTime [_id];
		_attackDamage = MonsterState._attackDamage [_id];	

		if (_isBoss) {
			_callChildMonsterDelay = MonsterState._callChildMonsterDelay [_id];
			_callChildMonsterCount = MonsterState._callChildMonsterCount [_id];
		}

		_isReady = false;
	}

	void FixedUpdate () {

		if (!_isDeath && !_isReady && PlayScene._playScene._gameState == PlayScene.GameState.Play) {

			Vector3 _distanceVector = transform.position - target.position;

			float _distance = _distanceVector.magnitude;

			// Every table attack range is below its follow range, so the check below sets follow
			// back on in this same step.
			if (_distance < _attackRange) {
				_onFollow = false;
				if (!_onAttack) {
					_onAttack = true;
					StartCoroutine (FireBullet ());
				}
			}

			if (_distance <= _followRange && !_onFollow) {
				_onFollow = true;	
			}
			
			if (_onFollow) {

				// Moves at most _speed units per fixed step; for example, 0.04 over 50 steps is 2
				// units.
				transform.position = Vector3.MoveTowards (transform.position, target.position, _speed);

				Quaternion _rot = Quaternion.LookRotation(target.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, _rot, Time.deltaTime * _speed * _smoothTimeRotation);

				// CallChildMonster clears _callChildStart when its loop ends, so the loop starts again here.
				if (_isBoss && !_callChildStart) {
					_callChildStart = true;
					StartCoroutine (CallChildMonster ());
				}
			}

			if (_minimapM != null) {
				// Maps world x/z to minimap x/y at double scale.
				_minimapM.transform.localPosition = new Vector3 (transform.position.x, transform.position.z, 0) * 2;
			}

		}

		// Velocity is zeroed every step, even when the monster is dead or idle, so collisions
		// never leave the body drifting; motion comes only from the transform.
		_rb.velocity = Vector3.zero;
	}

	/// <summary>
	/// Damage lands by message when the attack fires, and _onAttack blocks a second attack until
	/// the cooldown ends.
	/// </summary>
	IEnumerator FireBullet() {
		_animator.SetTrigger ("Fire_monster");
		_player.SendMessage ("PlayerHitMonsterAttack", _attackDamage);
		yield return new WaitForSeconds (_attackCoolTime);
		_onAttack = false;
	}

	void MonsterBulletHit(int _weaponId) {
	
		int _playerAtk = _player._atk;
		int _weaponAtk = _player._weaponAtk;
		int _calAtk = _playerAtk + _weaponAtk;
		MonsterHit (_calAtk);
	}

	void MonsterSkillBulletHit(int _value) {
		
		int _playerSkill = _player._skill;
		// For example, value 5 with skill 3 gives 15 before the spread.
		int _calValue = _value * _playerSkill;
		MonsterHit (_calValue);
	}

	void MonsterExplosionHit(int _damageCount) {
		MonsterHit (_damageCount);
	}

	void MonsterHit(int _damage) {

		// The spread is up to ±10%, truncated toward zero: 100 becomes 90 to 110, while under 10
		// the spread truncates away and damage lands unchanged.
		int _randomDamage = _damage + (int)Random.Range (-_damage * 0.1f, _damage * 0.1f);
		_hp -= _randomDamage;

		GameObject _labelObj = Instantiate (_labelDamage);
		_labelObj.transform.GetChild (0).GetComponent<TextMesh> ().text = _randomDamage.ToString ();
		_labelObj.transform.position = transform.position;
		_labelObj.SetActive (true);

		_animator.SetTrigger ("Hit");

		StartCoroutine (HitMaterial (_headRenderer));

		// _isDeath makes this block run once, even if more hits arrive before the object is gone.
		if (_hp <= 0 && !_isDeath) {
			GetComponent<Collider> ().enabled = false;
			CallFx (_fxDead, 1f);
			_hp = 0;
			_isDeath = true;
			PlayScene._playScene.SendMessage ("MonsterKill", _id);

			if (_dropItem != null) {
				CallDropItem (_dropItem);
			}

			PlayScene._playScene._monsterCount --;
			Destroy (_minimapM);
			// Destroy completes after this frame, so the gauge update below still runs.
			Destroy (gameObject);
		}

		_hpGauge.fillAmount = _hp / _hpMax;
	}

	/// <summary>
	/// Sharing the monster's parent makes its local position land the effect where the monster
	/// stands.
	/// </summary>
	void CallFx(GameObject _obj, float _time) {
		GameObject _fx = Instantiate (_obj);
		_fx.transform.SetParent (transform.parent);
		_fx.transform.localPosition = transform.localPosition;
		_fx.transform.localScale = Vector3.one;
		_fx.SetActive (true);
		Destroy (_fx, _time);
	}

	void CallDropItem(GameObject _obj) {
		GameObject _dropItem = Instantiate (_obj);
		_dropItem.transform.SetParent (transform.parent);
		_dropItem.transform.localPosition = transform.localPosition;
		_dropItem.transform.localScale = _obj.transform.localScale;
		_dropItem.SetActive (true);
	}

	/// <summary>
	/// Each run waits the delay, spawns a wave if the boss is still active, then starts a new copy;
	/// the boss row gives 3 children every 7 seconds.
	/// </summary>
	IEnumerator CallChildMonster () {
		yield return new WaitForSeconds (_callChildMonsterDelay);

		if (!_isDeath && !_isReady && PlayScene._playScene._gameState == PlayScene.GameState.Play) {
			for (int i = 0; i < _callChildMonsterCount; i++) {
				MakeChildMonster ();
			}
		}

		yield return new WaitForSeconds (0f);

		if (!_isDeath && !_isReady && PlayScene._playScene._gameState == PlayScene.GameState.Play) {
			StartCoroutine (CallChildMonster ());
		} else {
			_callChildStart = false;
		}
	}

	void MakeChildMonster() {
		GameObject _monster = Instantiate (_childMonster);
		_monster.transform.SetParent (transform.parent);
		_monster.transform.localPosition = transform.localPosition;
		_monster.transform.localScale = _childMonster.transform.localScale;
		_monster.transform.GetComponent<Monster> ().enabled = true;
		_monster.SetActive (true);
		// Sent last, once the child is placed and active, so the child stays inert until its own
		// stats load.
		_monster.SendMessage ("GoStart");
	}

	void FollowPlayer (bool _value) {
		_onFollow = _value;
	}

	IEnumerator HitMaterial(Renderer _ren) {
		// Each hit starts its own flash, and the first to finish restores the normal material.
		_ren.material = _monMaterials [1];
		yield return new WaitForSeconds (0.1f);
		_ren.material = _monMaterials [0];
	}
}
