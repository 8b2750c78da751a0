/*
 * One weapon slot button that shows a weapon's icon and ammo as current/max and switches to its
 * slot when clicked. GetWeaponUpdateInfo and DropWeaponUpdateInfo set _onGet and refresh the
 * display; _weaponId must already hold the new weapon before the get call.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour
{
    public int _slotId;
    public Image _iconWeapon;
    public Text _textBulletCount;

    public bool _onGet;
    public int _weaponId;
    public int _bulletCount;

    private int _bulletCountMax;
    private Button _bn;

    void Start()
    {
        _bn = GetComponent<Button>();
        _bn.onClick.AddListener(SelectWeapon);
        // Starts hidden until a weapon is assigned.
        ResetSlot();
    }

    void GetWeaponUpdateInfo()
    {
        _onGet = true;
        WeaponUpdateInfo();
    }

    void DropWeaponUpdateInfo()
    {
        _onGet = false;
        WeaponUpdateInfo();
    }

    private void WeaponUpdateInfo()
    {
        if (_onGet)
        {
            int _lv = PlayerPrefs.GetInt("WeaponLv_" + _weaponId.ToString());

            // Magazine grows by one per level: weapon 0 at level 3 holds 16 + 3 = 19, shown
            // "19/19".
            _bulletCountMax = WeaponState.MagazineCal(_weaponId, _lv);
            _bulletCount = _bulletCountMax;
            _iconWeapon.sprite = PlayScene._playScene._weaponIconLink._spritese[_weaponId];
            _iconWeapon.color = Color.white;
            // Picking up a weapon also equips it immediately by sending ChangeWeapon with this
            // slot's id.
            SelectWeapon();

            UpdateBullet();
        }
        else
        {
            ResetSlot();
        }
    }

    void UpdateBullet()
    {
        _textBulletCount.text = _bulletCount.ToString() + "/" + _bulletCountMax.ToString();
    }

    private void SelectWeapon()
    {
        // Clicking an empty slot does nothing.
        if (_onGet)
        {
            PlayScene._playScene.SendMessage("ChangeWeapon", _slotId);
        }
    }

    private void ResetSlot()
    {
        // The icon is hidden by a clear color, leaving the old sprite in place until the next
        // pickup overwrites it.
        _iconWeapon.color = Color.clear;
        _textBulletCount.text = string.Empty;
    }
}
