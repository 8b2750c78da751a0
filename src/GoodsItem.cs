/*
 * Shows a head or weapon slot as unlocked or locked each time it is enabled, reading its level
 * from PlayerPrefs under "HeadLv_" or "WeaponLv_" plus _id. A level above 0 unlocks it, sets the
 * icon from IntroMgr's sprite list for that type, and shows level, icon and background. SelectItem
 * passes _id to IntroMgr only when the slot is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GoodsItem : MonoBehaviour {

	public Text _textLv;
	public Text _textLvT;
	public Image _icon;
	public Image _bgEnable;
	public ItemType _itemType;
	public int _id;
	public int _lv;
	public bool _on;

	public enum ItemType {
		HeadItem,
		WeaponItem
	}

	void Start ()
	{
	
	}

	void OnEnable ()
	{
		InfoUpdate();
	}

	void InfoUpdate ()
	{
		if (_itemType == ItemType.HeadItem) {
			// GetInt gives 0 for a missing key, so an item never saved stays locked.
			_lv = PlayerPrefs.GetInt("HeadLv_" + _id.ToString());
			if (_lv > 0) {
				_on = true;
				_icon.sprite = IntroMgr._introMgr._headIconLink._spritese[_id];
				ShowInfo();
			} else {
				_on = false;
				ShowInfo();
			}
		}
		else if(_itemType == ItemType.WeaponItem) {
			_lv = PlayerPrefs.GetInt("WeaponLv_" + _id.ToString());
			if (_lv > 0) {
				_on = true;
				_icon.sprite = IntroMgr._introMgr._weaponIconLink._spritese[_id];
				ShowInfo();
			} else {
				_on = false;
				ShowInfo();
			}
		}
	}

	void SelectItem ()
	{
		if (_on) {
			if (_itemType == ItemType.HeadItem) {
				IntroMgr._introMgr.SelectHead(_id);
			}
			else if(_itemType == ItemType.WeaponItem) {
				IntroMgr._introMgr.SelectWeapon(_id);
			}
		}
	}

	void ShowInfo ()
	{
		if (_on) {
			_textLv.text = _lv.ToString();
			_icon.gameObject.SetActive(true);
			_textLvT.gameObject.SetActive(true);
			_textLv.gameObject.SetActive(true);
			_bgEnable.gameObject.SetActive(true);
		} else {
			_icon.gameObject.SetActive(false);
			_textLvT.gameObject.SetActive(false);
			_textLv.gameObject.SetActive(false);
			_bgEnable.gameObject.SetActive(false);
		}
	}
}
