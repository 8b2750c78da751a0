/*
 * Fills two inventory lists at start: _headAllCount clones of the _bnItem[0] template and
 * _weaponAllCount clones of _bnItem[1]. Each clone is placed beside its template and gets a
 * zero-based _id on its GoodsItem. Awake publishes the instance as _invenListMgr.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public partial class InvenListMgr : MonoBehaviour
{
    public static InvenListMgr _invenListMgr;
    public int _headAllCount;
    public int _weaponAllCount;
    public GameObject[] _bnItem;

    private void Awake()
    {
        _invenListMgr = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        ListCreateHead();
        ListCreateWeapon();
    }

    private void ListCreateHead()
    {

        for (int i = 0; i < _headAllCount; i++)
        {
            GameObject _item = Instantiate(_bnItem[0]);
            _item.transform.SetParent(_bnItem[0].transform.parent);
            // SetParent keeps world scale by default, so the clone's scale is reset to one to
            // match the list it joins.
            _item.transform.localScale = Vector3.one;
            _item.GetComponent<GoodsItem>()._id = i;
            _item.SetActive(true);
        }
    }

    private void ListCreateWeapon()
    {

        for (int j = 0; j < _weaponAllCount; j++)
        {
            GameObject _item = Instantiate(_bnItem[1]);
            _item.transform.SetParent(_bnItem[1].transform.parent);
            _item.transform.localScale = Vector3.one;
            _item.GetComponent<GoodsItem>()._id = j;
            _item.SetActive(true);
        }
    }
}
