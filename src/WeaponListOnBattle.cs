/*
 * Builds the battle weapon list from saved levels and toggles weapons in and out of the player's
 * slots. The button's sprite doubles as its state: _spriteBn[0] means not equipped, _spriteBn[1]
 * equipped.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class WeaponListOnBattle : MonoBehaviour
{
    public Sprite[] _spriteBn;
    public int _weaponAllCount;
    public GameObject _bnItem;

    private Button[] _allWeaponBn;
    private int[] _allLv;

    void Start()
    {
        _allWeaponBn = new Button[_weaponAllCount];
        _allLv = new int[_weaponAllCount];

        ListCreateWeapon();
    }

    public void SelectBnWeapon(GameObject _bn)
    {
        Sprite _sprite = _bn.GetComponent<Image>().sprite;
        // Relies on the name set in ListCreateWeapon: "weaponItem_3" splits to id 3.
        int _id = int.Parse(_bn.name.Split('_')[1]);

        if (_sprite == _spriteBn[0])
        {
            int _emptySlot = PlayScene._playScene.CheckEmptyWeaponSlot();

            // Equipping only happens when CheckEmptyWeaponSlot returns a slot index; with every
            // slot full the click does nothing and the sprite stays unequipped.
            if (_emptySlot > -1)
            {
                // Passes null instead of a pickup object, since the weapon comes from the list
                // rather than the scene.
                PlayScene._playScene.GetWeapon(_id, null);
                _bn.GetComponent<Image>().sprite = _spriteBn[1];
            }
        }
        else
        {
            PlayScene._playScene.DropWeapon(_id);
            _bn.GetComponent<Image>().sprite = _spriteBn[0];
        }
    }

    private void ListCreateWeapon()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so weapons with no saved level get no
        // button.
        for (int i = 0; i < _weaponAllCount; i++)
        {
            int _lv = PlayerPrefs.GetInt("WeaponLv_" + i.ToString());
            int _selectId = PlayerPrefs.GetInt("SelectWeapon");

            if (_lv > 0)
            {
                // Clones the template button into the same parent; the template's own hierarchy
                // sets the layout, with child 0 as icon and child 3 as level text.
                GameObject m_Item = Instantiate(_bnItem);

                m_Item.transform.SetParent(_bnItem.transform.parent);
                m_Item.transform.localScale = Vector3.one;
                m_Item.name = "weaponItem_" + i.ToString();
                m_Item.transform.GetChild(0).GetComponent<Image>().sprite = PlayScene._playScene._weaponIconLink._spritese[i];
                m_Item.transform.GetChild(3).GetComponent<Text>().text = _lv.ToString();
                // The saved selected weapon starts marked as equipped; with no saved key this is
                // weapon 0.
                if (i == _selectId) m_Item.GetComponent<Image>().sprite = _spriteBn[1];
                m_Item.SetActive(true);
            }
        }
    }
}
