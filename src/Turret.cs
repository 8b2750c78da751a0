/*
 * Turret that, when GoStart runs, takes its health from TurretState by _id, waits _startDelay,
 * then fires from every spawn point on a repeating cooldown until it dies. DamageHit subtracts
 * weapon damage and, at zero health, spawns an explosion effect and destroys the turret.
 */
using System.Collections;
using UnityEngine;

public partial class Turret : MonoBehaviour
{
    public int _id;
    public float _hp, _hpMax;
    public int _damage;
    public float _startDelay;
    public Transform[] _posBulletSpawn;
    public GameObject _bullet;
    public GameObject _fxExplosion;

    private bool _isDeath;

    private void Start()
    {
    }

    private IEnumerator GoStart()
    {
        // Health and effect are set before the delay, so the turret can already take damage while
        // waiting.
        _hp = _hpMax = TurretState._hpMax[_id];
        _fxExplosion = PlayScene._playScene._drumFxLink._object[_id];
        yield return new WaitForSeconds(_startDelay);
        StartCoroutine(StartFire());
    }

    /// <summary>
    /// Re-launches itself after each shot, so the interval is the cooldown for this id (1.1 s for
    /// id 0); the loop ends once _isDeath is set.
    /// </summary>
    private IEnumerator StartFire()
    {
        yield return new WaitForSeconds(TurretState._attackCoolTime[_id]);
        if (_isDeath == false)
        {
            FireBullet();
            StartCoroutine(StartFire());
        }
    }

    private void FireBullet()
    {
        for (int i = 0; i < _posBulletSpawn.Length; i++)
        {
            GameObject _bulletClone = Instantiate(_bullet, _posBulletSpawn[i].position, _posBulletSpawn[i].rotation);

            _bulletClone.SetActive(true);
            _bulletClone.GetComponent<ExplodingProjectile>()._id = _id;
            // The force is scaled by the turret's speed, e.g. 700 for id 1, and that bullet lives
            // 5 s.
            _bulletClone.GetComponent<Rigidbody>().AddForce(_bulletClone.transform.forward * TurretState._speed[_id]);
            Destroy(_bulletClone, TurretState._lifeTime[_id]);
        }
    }

    private void DamageHit(int _weaponId)
    {
        // Damage comes from the base WeaponState table by weapon id, ignoring level; weapon 2
        // deals 20, so turret 0 (100 hp) dies on the fifth hit.
        int _damage = WeaponState._damage[_weaponId];

        _hp -= _damage;
        // The _isDeath check stops a second hit in the same frame from spawning another explosion
        // before Destroy takes effect.
        if (_hp <= 0 && _isDeath == false)
        {
            _isDeath = true;
            _hp = 0;
            GetComponent<Collider>().enabled = false;
            CallFx(_fxExplosion, 5);
            Destroy(gameObject);
        }
    }

    void CallFx(GameObject _obj, float _time)
    {
        GameObject _fx = Instantiate(_obj);

        // Sharing the turret's parent and local position places the effect where the turret stood.
        _fx.transform.SetParent(transform.parent);
        _fx.transform.localPosition = transform.localPosition;
        _fx.transform.localScale = Vector3.one;
        _fx.SetActive(true);
        Destroy(_fx, _time);
    }
}
