/*
 * Builds the mission select list at start by cloning _bnMission once per mission, with ids 1 to
 * _missionAllCount, next to the template. ChangeList toggles between two list groups.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class MissionList : MonoBehaviour
{
    public int _missionAllCount;
    public GameObject _bnMission;
    public GameObject[] _listGroup;
    private Transform _listParent;
    private int _listGroupNum;

    // Start is called before the first frame update
    void Start()
    {
        _listParent = _bnMission.transform.parent;
        LoadMissionList();
    }

    void LoadMissionList()
    {
        for (int i = 1; i <= _missionAllCount; i++)
        {
            GameObject _bnClone = Instantiate(_bnMission);
            _bnClone.transform.SetParent(_listParent);
            // Position and scale are reset after SetParent so each clone starts at the parent's
            // origin at unit scale.
            _bnClone.transform.localPosition = Vector3.zero;
            _bnClone.transform.localScale = Vector3.one;
            _bnClone.name = "Bn_Mission_" + i;
            _bnClone.GetComponent<MissionButton>()._id = i;
            _bnClone.SetActive(true);
        }
    }

    /// <summary>
    /// Flips _listGroupNum between 0 and 1, hides every group and shows the selected one, so
    /// _listGroup needs at least two entries.
    /// </summary>
    void ChangeList()
    {
        if(_listGroupNum == 0)
        {
            _listGroupNum = 1;
        }
        else if (_listGroupNum == 1)
        {
            _listGroupNum = 0;
        }

        for (int i = 0; i < _listGroup.Length; i++)
        {
            _listGroup[i].SetActive(false);
        }

        _listGroup[_listGroupNum].SetActive(true);
    }

}
