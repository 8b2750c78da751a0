/*
 * Drives the locally controlled player: it reads saved stats, head and weapon choices from
 * PlayerPrefs, then turns on-screen joystick and button events into movement, rotation and firing.
 * Start subscribes the movement, rotation and attack handlers to those controls, so Awake must
 * first have found them by name. Firing, reloading and weapon swaps share the _onAttack, _onReload
 * and _onWeapon flags and the bullet count, which is mirrored into PlayScene's selected weapon
 * slot. Damage, head skills and timed buffs change hp, attack, speed and shield state and restore
 * them when their coroutines finish.
 */
using System.Collections;
using System.Collections.Generic;
using TanksMP;
using UnityEngine;
using UnityEngine.UI;

public partial class Player : MonoBehaviour
{
    public Transform _weaponBox;
    public Image _hpGauge;
    public Image _hpGaugeFps;
    public Text _txSkillTime;
    public Text _txSkillTimeFps;
    public Text _txSkillName;
    public float _hp;
    public float _hpMax;
    public float _speed;
    public int _atk;
    public int _skill;
    public int _weaponAtk;

    public ObjectLink[] _weaponFxLink;
    public GameObject _uiPlayer;
    public GameObject _bnSkill;
    public GameObject _playerHead;
    public GameObject _camera;
    public GameObject _minimapP;
    public GameObject _worldmapP;
    public GameObject _bullet;
    public GameObject _fxFire;
    public GameObject[] _skillFxLink;
    public GameObject _weaponTemp;
    public GameObject _labelDamage;
    public GameObject _fxDamageScreenBg;

    /// <summary>
    /// Renderer of the spawned head; HitMaterial swaps its material to flash on damage.
    /// </summary>
    private Renderer _head;
    private Animator _animator;
    private Animator _weaponAnimator;

    private float _i;
    private Vector3 _defaltCameraPos;
    /// <summary>
    /// True from a shot until its cooldown or the reload after it ends; blocks further shots
    /// meanwhile.
    /// </summary>
    private bool _onAttack;
    /// <summary>
    /// True while a reload is running; ChangeWeapon, HandOnWeapon and DropWeapon clear it, and
    /// WeaponReload then skips the magazine refill.
    /// </summary>
    private bool _onReload;
    /// <summary>
    /// Set only by HandOnWeapon and cleared by DropWeapon; HeroAttack, WeaponReload and
    /// BulletCountUi do nothing while it is false.
    /// </summary>
    private bool _onWeapon;
    private int _weaponId;
    private int _weaponLv;
    private int _bulletCount;
    private Transform _posBulletSpawn;
    private ReloadingGauge _reloadingGauge;
    private bool _vibrate;

    public Animator _cameraBoxAnimator;
    public Animator _cameraBoxFpsAnimator;

    private Rigidbody _rb;
    private Vector3 movement;

    private UIJoystick _joystickTMove;
    private UIJoystick _joystickTRotateA;
    private UIJoystick _joystickTRotateB;
    private UIJoystick _joystickFMove;
    private UIJoystick _joystickFRotate;
    private ButtonFire _bnFireT;
    private ButtonFire _bnFireF;

    private TanksMP.FollowTarget camFollow;

    /// <summary>
    /// Index 0 is the head's normal material and index 1 the hit-flash material, both copied from
    /// the head's MaterialLink in Start.
    /// </summary>
    private Material[] _materials = new Material[2];
    private string _skillName;
    private int _selectHeadNum;
    private bool _onShield;

    /// <summary>
    /// GameObject.Find only returns active objects, so these controls must be active when the
    /// player wakes; Start subscribes to them and throws if any lookup failed.
    /// </summary>
    private void Awake()
    {
        _joystickTMove = GameObject.Find("JoystickTMove").GetComponent<UIJoystick>();
        _joystickTRotateA = GameObject.Find("JoystickTRotateA").GetComponent<UIJoystick>();
        _joystickTRotateB = GameObject.Find("JoystickTRotateB").GetComponent<UIJoystick>();
        _joystickFMove = GameObject.Find("JoystickFMove").GetComponent<UIJoystick>();
        _joystickFRotate = GameObject.Find("JoystickFRotate").GetComponent<UIJoystick>();
        _bnFireT = GameObject.Find("Bn_FireT").GetComponent<ButtonFire>();
        _bnFireF = GameObject.Find("Bn_FireF").GetComponent<ButtonFire>();

        // Replaces any inspector value: the player UI is whatever object holds the hp gauge, and
        // it stays hidden until ShowPlayerUi.
        _uiPlayer = _hpGauge.transform.parent.gameObject;
        _uiPlayer.SetActive(false);

        _bnSkill = GameObject.Find("Bn_Skill");
    }

    void Start()
    {
        // Must run first: it sets _selectHeadNum and _playerHead, which the head renderer, skill
        // level and skill name lookups below depend on.
        CallPlayerHead();
        _weaponId = PlayerPrefs.GetInt("SelectWeapon");
        _weaponLv = PlayerPrefs.GetInt("WeaponLv_" + _weaponId);

        _animator = transform.GetChild(0).GetComponent<Animator>();
        _rb = GetComponent<Rigidbody>();
        _weaponAnimator = transform.GetChild(1).GetComponent<Animator>();
        _head = _playerHead.GetComponent<Renderer>();

        // The head prefab must carry a MaterialLink with at least two materials.
        _materials[0] = _head.GetComponent<MaterialLink>()._materials[0];
        _materials[1] = _head.GetComponent<MaterialLink>()._materials[1];

        _defaltCameraPos = _camera.transform.position;

        // Each stat comes from a saved level run through PlayerStatsCal; hp starts full.
        _hpMax = PlayerStatsCal.HpCal(PlayerPrefs.GetInt("PlayerStats_0"));
        _hp = _hpMax;
        _speed = PlayerStatsCal.SpeedCal(PlayerPrefs.GetInt("PlayerStats_1"));
        _atk = PlayerStatsCal.AtkCal(PlayerPrefs.GetInt("PlayerStats_2"));
        _skill = PlayerStatsCal.HeadStatsCal(PlayerPrefs.GetInt("HeadLv_" + _selectHeadNum));

        _reloadingGauge = PlayScene._playScene._reloadingGroup.transform.GetChild(0).GetComponent<ReloadingGauge>();
        _skillName = HeadSkillStats._skillName[_selectHeadNum];

        camFollow = Camera.main.GetComponent<TanksMP.FollowTarget>();
        camFollow.target = this.transform;

        _joystickTMove.onDrag += MoveTB;
        _joystickTMove.onDragEnd += MoveEnd;

        _joystickTRotateA.onDrag += RotationT;
        _joystickTRotateB.onDrag += RotationT;

        // The second rotate stick both turns the player and fires while dragged, so aiming with it
        // is also shooting.
        _joystickTRotateB.onDrag += HeroAttack;

        _joystickFMove.onDrag += MoveF;
        _joystickFMove.onDragEnd += MoveEnd;
        _joystickFRotate.onDrag += RotationF;

        _bnFireT.onPointerDown += HeroAttack;
        _bnFireF.onPointerDown += HeroAttack;

        CallVibrateType();

        GameObject.Find("Bn_Skill").GetComponent<ButtonSkill>()._coolTime = 15;
    }

    private void GoStartPosition()
    {
        // Moves to the spawned start marker and offsets the camera by its position recorded in
        // Start.
        Vector3 _pos = GameObject.Find("Start(Clone)").transform.position;
        this.gameObject.transform.position = _pos;
        _camera.transform.position = transform.position + _defaltCameraPos;

        PlayScene._playScene.GetWeapon(_weaponId, null);
    }

    private void ShowPlayerUi()
    {
        _uiPlayer.SetActive(true);
    }

    private void FixedUpdate()
    {
        // Minimap marker uses world x and z scaled by 2, e.g. a player at (3, y, -5) sits at (6,
        // -10, 0); its z rotation is the negated yaw so it turns with the player.
        _minimapP.transform.localPosition = new Vector3(transform.position.x, transform.position.z, 0) * 2;
        _minimapP.transform.localEulerAngles = new Vector3(0, 0, transform.eulerAngles.y) * -1;
        _worldmapP.transform.position = new Vector3(transform.position.x, 3.5f, transform.position.z);
    }

    /// <summary>
    /// Turns to face the stick direction relative to the camera, then moves forward at _speed units
    /// per second; both rotations are about Y, so yaws add, e.g. stick right (90°) with camera yaw
    /// 45° faces 135°.
    /// </summary>
    private void MoveT(Vector2 direction = new Vector2())
    {
        if (direction != Vector2.zero)
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y))
                * Quaternion.Euler(0, camFollow.camTransform.eulerAngles.y, 0);
        }

        Vector3 newPos = transform.forward * _speed * Time.deltaTime;
        // Moving through the Rigidbody keeps physics collisions, unlike MoveTB and MoveF.
        _rb.MovePosition(_rb.position + newPos);

        _animator.SetInteger("animation", 1);
    }

    /// <summary>
    /// Moves in world x/z at 80% of _speed without turning; facing is left to the rotate sticks.
    /// </summary>
    private void MoveTB(Vector2 direction = new Vector2())
    {
        transform.position += new Vector3(direction.x, 0, direction.y) * _speed * Time.deltaTime * 0.8f;
        _animator.SetInteger("animation", 1);
    }

    /// <summary>
    /// Removes both handlers first so switching never leaves two move handlers attached; removing
    /// one not attached is a no-op in C#. Any value other than 0 or 1 leaves the stick with no move
    /// handler.
    /// </summary>
    private void ToggleControlType(int _value)
    {
        _joystickTMove.onDrag -= MoveTB;
        _joystickTMove.onDrag -= MoveT;

        if (_value == 0)
        {
            _joystickTMove.onDrag += MoveTB;
        }
        else if (_value == 1)
        {
            _joystickTMove.onDrag += MoveT;
        }
    }

    private void RotationT(Vector2 direction = new Vector2())
    {
        if (direction != Vector2.zero)
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y))
                 * Quaternion.Euler(0, camFollow.camTransform.eulerAngles.y, 0);
        }
    }

    /// <summary>
    /// Translate defaults to local space, so forward on the stick moves along the player's own
    /// facing at 80% of _speed.
    /// </summary>
    private void MoveF(Vector2 direction = new Vector2())
    {
        if (direction != Vector2.zero)
        {
            transform.Translate(new Vector3(direction.x, 0, direction.y) * _speed * Time.deltaTime * 0.8f);
        }
    }

    /// <summary>
    /// Only the horizontal axis counts; full deflection turns 120 degrees per second, scaled by how
    /// far x is pushed.
    /// </summary>
    private void RotationF(Vector2 direction = new Vector2())
    {
        if (direction.x != 0)
        {
            float _rot = 120f * Time.deltaTime;
            transform.Rotate(new Vector3(0, direction.x * _rot, 0));
        }
    }

    /// <summary>
    /// Clears leftover physics motion so the player stops as soon as the stick is released, and
    /// returns to the idle animation.
    /// </summary>
    void MoveEnd()
    {
        _rb.velocity = Vector3.zero;
        _rb.angularVelocity = Vector3.zero;
        _animator.SetInteger("animation", 0);
    }

    /// <summary>
    /// The stick or button direction is ignored; only game state and having a weapon decide whether
    /// to try a shot.
    /// </summary>
    public void HeroAttack(Vector2 direction)
    {
        if (PlayScene._playScene._gameState != PlayScene.GameState.GameOver && _onWeapon)
        {
            StartCoroutine(HeroAttackStart());
        }
    }

    /// <summary>
    /// An empty magazine starts a reload instead of firing. Otherwise one shot is fired if no
    /// cooldown or reload is running, and _onAttack stays true until the weapon's cooldown or the
    /// triggered reload finishes.
    /// </summary>
    IEnumerator HeroAttackStart()
    {
        if (_bulletCount < 1)
        {
            if (!_onReload)
            {
                yield return StartCoroutine(WeaponReload());
            }
        }
        else
        {
            if (!_onAttack && !_onReload)
            {
                _onAttack = true;

                FireBullet();
                _bulletCount--;
                BulletCountUi();
                if (_bulletCount < 1)
                {
                    _bulletCount = 0;
                    yield return StartCoroutine(WeaponReload());
                }
                else
                {
                    yield return new WaitForSeconds(WeaponState._attackCoolTime[_weaponId]);
                }

                _onAttack = false;
            }
        }
    }

    private void FireBullet()
    {
        // The bullet spawns at the weapon's muzzle child, is pushed along its forward axis by the
        // weapon's speed value and is destroyed after the weapon's lifetime.
        GameObject _newBullet = Instantiate(_bullet, _posBulletSpawn.position, transform.rotation);
        _newBullet.SetActive(true);
        _newBullet.GetComponent<ExplodingProjectile>()._id = _weaponId;
        _newBullet.GetComponent<Rigidbody>().AddForce(_newBullet.transform.forward * WeaponState._speed[_weaponId]);
        Destroy(_newBullet, WeaponState._lifeTime[_weaponId]);

        GameObject _fx = Instantiate(_fxFire, _posBulletSpawn.position, transform.rotation);
        // The muzzle effect is yawed 90 degrees left of the player, matching the prefab's own
        // orientation.
        _fx.transform.eulerAngles = transform.eulerAngles - new Vector3(0, 90, 0);
        _fx.SetActive(true);
        PlayScene._playScene.SoundFxCreate(14);
        Destroy(_fx, 0.5f);

        _animator.SetTrigger("Fire");
        _weaponAnimator.SetTrigger("Fire");
        FireVibrate(0);
        CameraShake();
    }

    /// <summary>
    /// Head indices i and i+6 share the same skill. Damage skills use _skill * 20, e.g. skill level
    /// 3 deals 60. Instant skills start the skill button reload at once; the three timed buffs last
    /// _skill + 2 seconds and send SkillReload when their coroutine ends.
    /// </summary>
    private void FireSkill()
    {
        if (_selectHeadNum == 0 || _selectHeadNum == 6)
        {
            GameObject _new = Instantiate(_skillFxLink[0], transform.position, transform.rotation);
            _new.GetComponent<TriggerExplosion>()._damage = _skill * 20;
            _new.SetActive(true);
            Destroy(_new, 0.5f);

            FireVibrate(1);
            CameraShake();
            PlayScene._playScene.SoundFxCreate(2);

            _bnSkill.SendMessage("SkillReload");
        }
        else if (_selectHeadNum == 1 || _selectHeadNum == 7)
        {
            GameObject _new = Instantiate(_skillFxLink[1], transform.position, transform.rotation);
            _new.SetActive(true);
            Destroy(_new, 1);

            FireVibrate(1);
            CameraShake();
            PlayScene._playScene.SoundFxCreate(2);

            _bnSkill.SendMessage("SkillReload");
        }
        else if (_selectHeadNum == 2 || _selectHeadNum == 8)
        {
            GameObject _new = Instantiate(_skillFxLink[2], transform.position, transform.rotation);
            // Parenting to the player's parent leaves this effect in place instead of following
            // the player; it is not destroyed here.
            _new.transform.SetParent(transform.parent);
            _new.transform.GetChild(0).GetComponent<TriggerExplosion>()._damage = _skill * 20;
            _new.SetActive(true);

            FireVibrate(1);
            CameraShake();
            PlayScene._playScene.SoundFxCreate(2);

            _bnSkill.SendMessage("SkillReload");
        }
        else if (_selectHeadNum == 3 || _selectHeadNum == 9)
        {
            float _time = _skill + 2;
            StartCoroutine(PlayerOnAtkUp(_time));
            StartCoroutine(ShowSkillTime(_time));

            FireVibrate(1);
            CameraShake();
            PlayScene._playScene.SoundFxCreate(2);
        }
        else if (_selectHeadNum == 4 || _selectHeadNum == 10)
        {
            float _time = _skill + 2;
            StartCoroutine(PlayerOnSpeedUp(_time));
            StartCoroutine(ShowSkillTime(_time));

            FireVibrate(1);
            CameraShake();
            PlayScene._playScene.SoundFxCreate(2);
        }
        else if (_selectHeadNum == 5 || _selectHeadNum == 11)
        {
            float _time = _skill + 2;
            StartCoroutine(PlayerOnShield(_time));
            StartCoroutine(ShowSkillTime(_time));

            FireVibrate(1);
            CameraShake();
            PlayScene._playScene.SoundFxCreate(2);
        }

        StartCoroutine(ShowSkillName());
    }

    /// <summary>
    /// Restores the slot's weapon and its remaining bullet count instead of a full magazine; a
    /// reload in progress is cancelled, so its coroutine will not refill the magazine when its wait
    /// ends.
    /// </summary>
    private void ChangeWeapon(int _slotId)
    {
        if (_onReload)
        {
            _onReload = false;
            PlayScene._playScene._reloadingGroup.SetActive(false);
        }

        _weaponId = PlayScene._playScene._weaponSlots[_slotId]._weaponId;
        _weaponLv = PlayerPrefs.GetInt("WeaponLv_" + _weaponId);
        _weaponAtk = WeaponState.AtkCal(_weaponId, _weaponLv);
        _fxFire = _weaponFxLink[_weaponId]._object[0];
        _bullet = _weaponFxLink[_weaponId]._object[1];
        _bulletCount = PlayScene._playScene._weaponSlots[_slotId]._bulletCount;

        HandOnWeapon(_weaponId);
        PlayScene._playScene.SoundFxCreate(6);
    }

    /// <summary>
    /// A newly picked-up weapon starts with a full magazine for its level.
    /// </summary>
    private void GetWeapon(int _id)
    {
        _weaponId = _id;
        _weaponLv = PlayerPrefs.GetInt("WeaponLv_" + _weaponId);
        _weaponAtk = WeaponState.AtkCal(_weaponId, _weaponLv);
        _bulletCount = WeaponState.MagazineCal(_weaponId, _weaponLv);
        _fxFire = _weaponFxLink[_weaponId]._object[0];
        _bullet = _weaponFxLink[_weaponId]._object[1];

        HandOnWeapon(_weaponId);
    }

    /// <summary>
    /// Resets fire and reload state before updating the slot UI, which requires _onWeapon. The
    /// prefab's first child is used as the bullet spawn point, and the previous weapon instance is
    /// destroyed so only one is held.
    /// </summary>
    private void HandOnWeapon(int _id)
    {
        _onReload = false;
        _onAttack = false;
        _onWeapon = true;
        BulletCountUi();

        if (_weaponTemp != null)
        {
            Destroy(_weaponTemp.gameObject);
        }

        // Loaded by weapon id from Resources; a missing prefab makes the cast null and the next
        // line throws.
        GameObject _weapon = Instantiate(Resources.Load("Weapon/Weapon_" + _weaponId, typeof(GameObject))) as GameObject;

        _weapon.transform.SetParent(_weaponBox.transform);
        _weapon.transform.localPosition = new Vector3();
        _weapon.transform.localScale = Vector3.one;
        _weapon.transform.localEulerAngles = new Vector3();

        _weaponTemp = _weapon;

        _posBulletSpawn = _weapon.transform.GetChild(0).transform;
    }

    /// <summary>
    /// With _onWeapon false, attacks, reloads and bullet UI updates are all ignored until another
    /// weapon is taken.
    /// </summary>
    private void DropWeapon()
    {
        _onReload = false;
        _onAttack = false;
        _onWeapon = false;

        if (_weaponTemp != null)
        {
            Destroy(_weaponTemp.gameObject);
        }
    }

    /// <summary>
    /// Damage is taken only while the game is playing and no shield is active.
    /// </summary>
    private void PlayerHitMonsterAttack(int _damage)
    {
        if (PlayScene._playScene._gameState == PlayScene.GameState.Play && !_onShield)
        {
            PlayerHit(_damage);
        }
    }

    private void PlayerHitTurretAttack(int _turretId)
    {
        if (PlayScene._playScene._gameState == PlayScene.GameState.Play && !_onShield)
        {
            int _damage = TurretState._damage[_turretId];
            PlayerHit(_damage);
        }
    }

    /// <summary>
    /// Subtracts damage, shows a floating number and flashes the hit material. At zero or below it
    /// notifies PlayScene, clamps hp to 0 and stops the body; gauges show hp/hpMax, e.g. 30 of 120
    /// fills 0.25.
    /// </summary>
    private void PlayerHit(int _damage)
    {
        _hp -= _damage;

        GameObject _label = Instantiate(_labelDamage);
        _label.transform.GetChild(0).GetComponent<TextMesh>().text = _damage.ToString();
        _label.transform.position = transform.position;
        _label.SetActive(true);

        _animator.SetTrigger("Hit");

        StartCoroutine(HitMaterial(_animator.GetComponent<Renderer>()));

        if (_hp <= 0)
        {
            PlayScene._playScene.SendMessage("PlayerHpZero");
            _hp = 0;
            _rb.velocity = Vector3.zero;
        }
        _hpGauge.fillAmount = _hp / _hpMax;
        _hpGaugeFps.fillAmount = _hp / _hpMax;
    }

    private void RigidbodyOff()
    {
        _rb.velocity = Vector3.zero;
    }

    /// <summary>
    /// Revives at full hp with two seconds of shield, which also runs the shield effect and sends
    /// SkillReload when it ends.
    /// </summary>
    private void PlayContinue()
    {
        _hp = _hpMax;
        StartCoroutine(PlayerOnShield(2));
        _hpGauge.fillAmount = _hp / _hpMax;
        _hpGaugeFps.fillAmount = _hp / _hpMax;
    }

    private void BulletCountUi()
    {
        if (_onWeapon)
        {
            // Writes the count into the selected slot so ChangeWeapon can restore it later.
            PlayScene._playScene._selectWeaponSlot._bulletCount = _bulletCount;
            PlayScene._playScene._selectWeaponSlot.SendMessage("UpdateBullet");
        }
    }

    /// <summary>
    /// Runs only with a weapon. After the weapon's reload time the magazine is refilled only if
    /// _onReload is still set; a weapon change during the wait clears it and skips the refill,
    /// while the gauge and sound are still turned off.
    /// </summary>
    IEnumerator WeaponReload()
    {
        if (_onWeapon)
        {
            _onReload = true;
            float _time = WeaponState._reloadTime[_weaponId];
            PlayScene._playScene._reloadingGroup.SetActive(true);
            _reloadingGauge.SendMessage("PlayGauge", _time);
            PlayScene._playScene.SoundFxSet(5, true);

            yield return new WaitForSeconds(_time);

            if (_onReload)
            {
                _bulletCount = WeaponState.MagazineCal(_weaponId, _weaponLv);
            }
            BulletCountUi();
            PlayScene._playScene._reloadingGroup.SetActive(false);
            _onReload = false;
            PlayScene._playScene.SoundFxSet(5, false);
        }
    }

    /// <summary>
    /// Reads the chosen head index, replaces any existing head with the matching prefab and places
    /// it under the scene object named PlayerHead with fixed scale, rotation and offset.
    /// </summary>
    private void CallPlayerHead()
    {
        _selectHeadNum = PlayerPrefs.GetInt("SelectHead");

        if (_playerHead != null)
        {
            Destroy(_playerHead.gameObject);
        }
        _playerHead = Instantiate(Resources.Load("PlayerHead/PlayerHead_" + _selectHeadNum))
            as GameObject;

        _playerHead.transform.SetParent(GameObject.Find("PlayerHead").transform);
        _playerHead.transform.localScale = Vector3.one * 2;
        _playerHead.transform.localEulerAngles = new Vector3(-90, 0, 5);
        _playerHead.transform.localPosition = new Vector3(-0.25f, -1, 0);
    }

    /// <summary>
    /// Takes "key,value" or "key;value", e.g. "animation;1" sets the animation integer to 1; a
    /// missing second part throws IndexOutOfRangeException and a non-numeric value throws
    /// FormatException.
    /// </summary>
    public void SetInt(string parameter = "key,value")
    {
        char[] delimit = new char[] { ',', ';' };
        string[] parameters = parameter.Split(delimit);
        string _key = parameters[0];
        int _value = System.Convert.ToInt32(parameters[1]);

        _animator.SetInteger(_key, _value);
    }

    /// <summary>
    /// Vibrates only on Android with the setting enabled; 0 is used for shots and 1, with the
    /// larger argument, for skills.
    /// </summary>
    void FireVibrate(int _what)
    {
        if (Application.platform == RuntimePlatform.Android && _vibrate)
        {
            if (_what == 0)
            {
                Vibration.Vibrate(7);
            }
            if (_what == 1)
            {
                Vibration.Vibrate(14);
            }
        }
    }

    void CameraShake()
    {
        _cameraBoxAnimator.SetTrigger("CameraShakeTrigger");
        _cameraBoxFpsAnimator.SetTrigger("CameraShakeTrigger");
    }

    /// <summary>
    /// Swaps the head to the hit material and shows the red screen overlay for 0.1 seconds.
    /// </summary>
    IEnumerator HitMaterial(Renderer _ren)
    {
        _head.material = _materials[1];
        _fxDamageScreenBg.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        _head.material = _materials[0];
        _fxDamageScreenBg.SetActive(false);
    }

    private void AnimationIdle()
    {
        _animator.SetInteger("animation", 0);
    }

    /// <summary>
    /// Shows the shield effect and blocks damage for the given seconds, then starts the skill
    /// button reload.
    /// </summary>
    IEnumerator PlayerOnShield(float _value)
    {
        _onShield = true;
        _skillFxLink[5].SetActive(true);

        yield return new WaitForSeconds(_value);

        _skillFxLink[5].SetActive(false);
        _onShield = false;
        _bnSkill.SendMessage("SkillReload");
    }

    /// <summary>
    /// Triples attack for the duration and then restores the saved value, e.g. 10 becomes 30 and
    /// returns to 10.
    /// </summary>
    IEnumerator PlayerOnAtkUp(float _value)
    {
        int _currentAtk = _atk;
        int _newAtk = _atk * 3;
        _atk = _newAtk;

        _skillFxLink[3].SetActive(true);

        yield return new WaitForSeconds(_value);

        _skillFxLink[3].SetActive(false);
        _atk = _currentAtk;
        _bnSkill.SendMessage("SkillReload");
    }

    /// <summary>
    /// Raises speed by 1.7 times for the duration, e.g. 5 becomes 8.5, then restores the saved
    /// value.
    /// </summary>
    IEnumerator PlayerOnSpeedUp(float _value)
    {
        float _currentSpeed = _speed;
        float _newSpeed = _currentSpeed * 1.7f;
        _speed = _newSpeed;

        _skillFxLink[4].SetActive(true);

        yield return new WaitForSeconds(_value);

        _skillFxLink[4].SetActive(false);
        _speed = _currentSpeed;
        _bnSkill.SendMessage("SkillReload");
    }

    /// <summary>
    /// Counts down whole seconds, dropping any fraction: a 5.0 duration shows 5, 4, 3, 2, 1, then
    /// hides both labels.
    /// </summary>
    IEnumerator ShowSkillTime(float _value)
    {
        int _seconds = (int)_value;
        _txSkillTime.gameObject.SetActive(true);
        _txSkillTimeFps.gameObject.SetActive(true);

        for (int _i = _seconds; _i > 0; _i--)
        {
            _txSkillTime.text = _i.ToString();
            _txSkillTimeFps.text = _i.ToString();
            yield return new WaitForSeconds(1);
        }
        _txSkillTime.gameObject.SetActive(false);
        _txSkillTimeFps.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the head's skill name for one second, then clears the label.
    /// </summary>
    IEnumerator ShowSkillName()
    {
        _txSkillName.text = _skillName;

        yield return new WaitForSeconds(1);
        _txSkillName.text = string.Empty;
    }

    void CallVibrateType()
    {
        // bool.Parse accepts "True" or "False" in any letter case and throws FormatException on
        // any other stored text.
        _vibrate = bool.Parse(PlayerPrefs.GetString("Vibrate"));
    }
}
