/*
 * Shows the player's saved stat levels and their computed values on UI text, and spends stat
 * points to raise them. Levels and points are kept in PlayerPrefs. StatsUpdate reloads them,
 * refreshes the labels and upgrade buttons, then fills the head row. StatsLvUp saves the change,
 * refreshes, then plays an effect and a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerStatsMgr : MonoBehaviour {
    /// <summary>
    /// Set in Awake so other scripts can reach the instance; if several exist, the last to awaken
    /// is kept.
    /// </summary>
    public static PlayerStatsMgr _playerStatsMgr;
	public ObjectLink[] _statsGroup;
	public GameObject _textStatsPoint;
	public GameObject _fxLevelup;
	private int[] _statsLv;
	private int _statsPoint;

	void Awake(){
		_playerStatsMgr = this;
	}
	// Use this for initialization
	void Start () {
		// Allocated before StatsUpdate because its length drives the three-stat loops, while
		// _statsGroup element 3 is the head row.
		_statsLv = new int[3];
		StatsUpdate();
	}

	void StatsUpdate(){
		_statsPoint = PlayerPrefs.GetInt("StatsPoint");

		for(int i =0 ; i <_statsLv.Length ; i++){
			_statsLv[i] = PlayerPrefs.GetInt("PlayerStats_" + i);
			// Each group uses _object[0] for the level, [1] for the computed value and [2] for the
			// upgrade button.
			_statsGroup[i]._object[0].GetComponent<Text>().text = _statsLv[i].ToString();
		}

		_statsGroup[0]._object[1].GetComponent<Text>().text = PlayerStatsCal.HpCal(_statsLv[0]).ToString();
		_statsGroup[1]._object[1].GetComponent<Text>().text = PlayerStatsCal.SpeedCal(_statsLv[1]).ToString();
		_statsGroup[2]._object[1].GetComponent<Text>().text = PlayerStatsCal.AtkCal(_statsLv[2]).ToString();

		if(_statsPoint > 0){
			for(int i =0 ; i <_statsLv.Length ; i++){
				_statsGroup[i]._object[2].SetActive(true);	
			}	
			_textStatsPoint.GetComponent<Text>().text = _statsPoint.ToString();
			_textStatsPoint.transform.parent.gameObject.SetActive(true);
		}
		else if(_statsPoint <= 0){
			for(int i =0 ; i <_statsLv.Length ; i++){
				_statsGroup[i]._object[2].SetActive(false);	
			}
			_textStatsPoint.transform.parent.gameObject.SetActive(false);
		}

		StatsUpdateHead();
	}

	public void StatsLvUp(int _what){
		_statsPoint --;
		PlayerPrefs.SetInt("StatsPoint", _statsPoint);
		// Saves the cached level plus one; StatsUpdate then reloads it, so the array and the
		// labels stay in step.
		PlayerPrefs.SetInt("PlayerStats_" + _what, _statsLv[_what] + 1);
		StatsUpdate();

		GameObject _obj = Instantiate(_fxLevelup);
		_obj.transform.SetParent(_fxLevelup.transform.parent);
		_obj.transform.localPosition = _statsGroup[_what].gameObject.transform.localPosition;
		_obj.transform.localScale = Vector3.one;
		_obj.SetActive(true);
		Destroy(_obj,2f);

		IntroMgr._introMgr.SoundFxCreate(1);
	}

	void StatsUpdateHead(){
		int _selectHead = PlayerPrefs.GetInt("SelectHead");
		int _headLv = PlayerPrefs.GetInt("HeadLv_" + _selectHead);
		_statsGroup[3]._object[0].GetComponent<Text>().text = _headLv.ToString();
		_statsGroup[3]._object[1].GetComponent<Text>().text = PlayerStatsCal.HeadStatsCal(_headLv).ToString();
		_statsGroup[3]._object[3].GetComponent<Text>().text = HeadSkillStats._skillNameLobby[_selectHead];
	}
}
