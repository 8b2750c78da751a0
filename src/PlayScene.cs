/*
 * Runs one battle scene from intro to result screen. Awake reads the chosen mission and user name
 * from PlayerPrefs and finds scene objects by name, Start launches the ReadyGame intro, and
 * StartMission wakes the tagged monsters and drums and sets the state to Play. During play, other
 * scripts send messages for deaths, kills, pickups, weapon changes and pauses, which lead to
 * MissionComplete or MissionFail. Those write stars, experience, coins or the high score back to
 * PlayerPrefs. The static _playScene reference and the _gameState field let other scripts reach
 * this scene, and pausing is done by setting Time.timeScale to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayScene : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it points at the most recently awoken PlayScene.
	/// </summary>
	public static PlayScene _playScene;

	public enum GameState
	{
		Ready,
		Play,
		Pause,
		GameOver
	}
	/// <summary>
	/// Only Play lets FixedUpdate count time and lets PlayerHpZero react. MissionComplete and
	/// MissionFail set GameOver, and the pause methods switch between Pause and Play.
	/// </summary>
	public GameState _gameState;

	public enum GameMode
    {
		Mission,
		InfiniteFire
    }
	/// <summary>
	/// Starts as Mission, the first enum value, until Awake sees mission number 1000 and switches
	/// to InfiniteFire.
	/// </summary>
	public GameMode _gameMode;

	public Text _textScore;
	public Text _textPlayTime;
	public Text _textUserName;
	public Text _textResultExp;
	public Text _textResultCoin;
	public Text _textUserNameFps;
	public Text _textMissionName;
	public Text _textResultScore;
	public int _selectMission;
	public SpriteLink _weaponIconLink;
	public int _score;
	public int _highScore;
	public int _getKey;
	public int _killCount;
	/// <summary>
	/// Seconds spent in the Play state. Time scale 0 stops FixedUpdate, so pauses are not counted.
	/// </summary>
	float _playTime;

	Image _gaugeMagazine;
	int _controlType;
	Text _keyCountText;

	public WeaponSlot[] _weaponSlots;
	public WeaponSlot _selectWeaponSlot;
	public Image[] _dropWeaponUiIcons;

	public ObjectLink _drumFxLink;
	public ObjectLink _ectFxLink;
	public GameObject _iconKey;
	public GameObject _uiPanelBlack;
	public GameObject _fxSkillGroup;
	public GameObject _uiMain;
	public GameObject _signSelectWeaponSlot;
	public GameObject _uiCameraTypeA;
	public GameObject _uiCameraTypeB;
	public GameObject _player;
	public GameObject _uiIntro;
	public GameObject _uiReady;
	public GameObject _uiMiCom;
	public GameObject _uiResultClear;
	public GameObject _uiResult;
	public GameObject[] _resultStar;
	public GameObject _uiLevelupE;
	public GameObject _uiContinue;
	public GameObject _uiResultFail;
	public GameObject _uiResultGameOver;
	public GameObject _reloadingGroup;
	public GameObject _uiPause;
	public GameObject _uiWeaponList;
	public GameObject _uiWorldMap;
	public GameObject _worldMap;
	public GameObject _uiLoading;
	public GameObject _uiEnding;
	public GameObject _controlTypeA;
	public GameObject _controlTypeB;
	public GameObject _uiFireTypeA;
	public GameObject _uiFireTypeB;

	/// <summary>
	/// Index 0 holds item messages and index 1 holds battle messages. Both slots are filled in
	/// Awake by name lookup.
	/// </summary>
	Text[] _textBattleMessage = new Text[2];
	public GameObject[] _uiBattleMessageGroup = new GameObject[2];

	public delegate void  CameraChange();
	public static event CameraChange _cameraChange;
	public int _cameraType;
	public int _fireType;
	public Camera _playCamera;
	public Camera[] _cameraAll;

	public ObjectLink _soundsLink;

	public int _monsterCount;

	/// <summary>
	/// Set when an ad is requested. A later death then goes straight to MissionFail, so a continue
	/// is offered at most once per scene load.
	/// </summary>
	bool _onContinue;
	bool _canWatchAds;


	/// <summary>
	/// The black panel is forced to full alpha so the screen stays covered until ReadyGame hides
	/// it.
	/// </summary>
	void Awake()
	{
		_playScene = this;
		_iconKey = GameObject.Find("Icon_key");
		_keyCountText = _iconKey.transform.GetChild(0).GetComponent<Text>();
		_iconKey.SetActive(false);

		_uiPanelBlack = GameObject.Find("Panel_Black");
		_uiPanelBlack.GetComponent<CanvasGroup>().alpha = 1.0f;

		// Finds the pairs named with suffix 0 and 1, matching the two-slot arrays above.
		for (int i = 0; i < 2; i++)
		{

			_uiBattleMessageGroup[i] = GameObject.Find("BattleMessage_group_" + i.ToString());
			_textBattleMessage[i] = GameObject.Find("BattleMessageText_" + i.ToString()).GetComponent<Text>();
		}

		// PlayerPrefs.GetInt returns 0 when the key is absent.
		_selectMission = PlayerPrefs.GetInt("SelectMission");

		_textMissionName.text = "MISSION " + _selectMission.ToString();
		
		_textUserName.text = PlayerPrefs.GetString("UserName");
		_textUserNameFps.text = PlayerPrefs.GetString("UserName");

		_playCamera = _cameraAll[0];

		_fxSkillGroup = GameObject.Find("Fx_Skill_Group");

		// Mission number 1000 selects the endless mode and replaces the label set above.
		if (_selectMission == 1000)
        {
			_gameMode = GameMode.InfiniteFire;
			_textMissionName.text = "INFINITE FIRE";
        }
	}

	/// <summary>
	/// The main UI is made invisible by alpha rather than deactivated, so the CanvasFadeIn in
	/// StartMission can reveal it.
	/// </summary>
	void Start()
	{
		_uiMain.GetComponent<CanvasGroup>().alpha = 0;

		_signSelectWeaponSlot = GameObject.Find("SelectWeaponBox");
		_signSelectWeaponSlot.SetActive(false);

		// ReadyGame yields before doing anything, so the remaining lines of Start run first.
		StartCoroutine(ReadyGame());

		_uiCameraTypeA.SetActive(false);
		_uiCameraTypeB.SetActive(false);

		// Both fire-type keys must hold text that bool.Parse accepts, such as "True" or "False".
		CallFireType();

		if (_gameMode == GameMode.InfiniteFire)
        {
			GameObject.Find("Text_Score").transform.localPosition = new Vector3(0, 155f, 0);

			// The stored best is kept so MissionFail can compare against it.
			_highScore = PlayerPrefs.GetInt("InfiniteFireScore");
		}
	}

	/// <summary>
	/// Staged intro, about 3.7 seconds before the intro UI appears. The player is placed at its
	/// start point, the cover panel is dropped, and a spawn effect plays. Then the player appears
	/// with a camera shake and sound 2, and the intro dialog starts.
	/// </summary>
	IEnumerator ReadyGame()
	{
		yield return new WaitForSeconds(0.1f);

		// The player is enabled only long enough to receive GoStartPosition, then hidden until the
		// spawn effect plays.
		_player.SetActive(true);
		_player.SendMessage("GoStartPosition");
		_player.SetActive(false);

		_uiPanelBlack.SetActive(false);

		yield return new WaitForSeconds(1.0f);

		// The effect is placed under the player's parent at the player's local position, so it
		// appears where the player will show up. It is removed after 2 seconds.
		GameObjCopy(_ectFxLink._object[0], _player.transform.parent, _player.transform.localPosition, 2.0f);

        yield return new WaitForSeconds(0.1f);

        _player.SetActive(true);
        _player.SendMessage("CameraShake");
        SoundFxCreate(2);
        yield return new WaitForSeconds(2.5f);

		_uiIntro.SetActive(true);
		_uiIntro.SendMessage("CanvasFadeIn");
        MissionIntro._missionIntro.SendMessage("DialogStart");
    }

    /// <summary>
    /// Ready sequence. The intro fades out over 0.5 s, the ready screen plays sound 11, sound 12
    /// follows 1.5 s later, and the screen fades after another 1 s. Then monsters and drums start,
    /// and 0.5 s later the HUD appears and play begins.
    /// </summary>
    IEnumerator StartMission()
	{
		_uiIntro.SendMessage("CanvasFadeOut", true);

		yield return new WaitForSeconds(0.5f);

		_uiIntro.SetActive(false);
		_uiReady.SetActive(true);
		GameObject.Find("Text_MissionTitle").GetComponent<Text>().text = "MISSION " + _selectMission.ToString();
		if (_gameMode == GameMode.InfiniteFire)
			GameObject.Find("Text_MissionTitle").GetComponent<Text>().text = "INFINITE FIRE";
		GameObject.Find("Text_MissionName").GetComponent<Text>().text = MapTool._mapTool.MapNameText();
		_uiReady.SendMessage("CanvasFadeIn");
		GameObject.Find("Text_Ready_title").SendMessage("DOPlay");

		SoundFxCreate(11);
		yield return new WaitForSeconds(1.5f);

		SoundFxCreate(12);

		yield return new WaitForSeconds(1.0f);

		_uiReady.SendMessage("CanvasFadeOut", true);

		GameObject[] _getMonster;

		// FindGameObjectsWithTag returns only active objects. Monsters spawned later are not
		// started by this loop.
		_getMonster = GameObject.FindGameObjectsWithTag("Monster");

		foreach (GameObject _mon in _getMonster)
		{
			// Monster components are enabled here, so monsters stay idle through the intro.
			_mon.GetComponent<Monster>().enabled = true;
			_mon.SendMessage("GoStart");
		}

		GameObject[] _getDrum;

		_getDrum = GameObject.FindGameObjectsWithTag("Drum");

		foreach (GameObject _drum in _getDrum)
		{
			_drum.SendMessage("GoStart");
		}

		yield return new WaitForSeconds(0.5f);

		_uiMain.SendMessage("CanvasFadeIn");
		_player.SendMessage("ShowPlayerUi");
		// Play is entered only here, so the timer, death handling and camera UI wait for the ready
		// sequence to finish.
		_gameState = GameState.Play;
		_uiCameraTypeA.SetActive(true);
	}

    void FixedUpdate()
    {
		if (_gameState == GameState.Play)
        {
			_playTime += Time.deltaTime;
			// Format "###" rounds to whole seconds; for example, 12.6 shows as "13".
			_textPlayTime.text = _playTime.ToString("###");
		}
	}

	/// <summary>
	/// Ends the mission as a win. It freezes the player, zooms the camera and shows the clear
	/// banner, then the result panel two seconds later. It then rates the clear by remaining HP,
	/// stores the best star count, and for missions below 51 awards experience and coins.
	/// </summary>
	IEnumerator MissionComplete()
	{
		_gameState = GameState.GameOver;
		_player.SendMessage("RigidbodyOff");

		_uiMiCom.transform.GetChild(0).gameObject.SetActive(true);
		_uiMiCom.SetActive(true);

		StartCoroutine(CameraZoomIn());

		SoundFxCreate(3);
        SoundFxCreate(13);

        yield return new WaitForSeconds(2.0f);

		_uiResultClear.SetActive(true);
		_uiResult.SetActive(true);
		_uiResult.transform.GetChild(0).SendMessage("DOPlayForward");

		int _infoReached = PlayerPrefs.GetInt("MissionInfo_" + (_selectMission + 1).ToString());

		// Only a stored -1 for the next mission is changed to 0. Any other stored value is left as
		// it is.
		if (_infoReached == -1)
        {
			PlayerPrefs.SetInt("MissionInfo_" + (_selectMission + 1).ToString(), 0);
		}

		// Stars: 1 by default, 2 at half HP or more, 3 at full HP. With _hpMax 100, an _hp of 60
		// gives 2 stars and an _hp of 100 gives 3.
		int _missionClearStar = 1;
		float _playerMaxHp = _player.GetComponent<Player>()._hpMax;

		float _playerLastHp = _player.GetComponent<Player>()._hp;

		if (_playerLastHp >= _playerMaxHp / 2)
        {
			_missionClearStar = 2;
		}

		if (_playerLastHp >= _playerMaxHp)
        {
			_missionClearStar = 3;
		}

		int _missionClearStarStored = PlayerPrefs.GetInt("MissionInfo_" + _selectMission.ToString());

		// The stored rating only ever rises, so replaying with fewer stars keeps the earlier
		// result.
		if (_missionClearStar > _missionClearStarStored)
        {
			PlayerPrefs.SetInt("MissionInfo_" + _selectMission.ToString(), _missionClearStar);
		}

		yield return new WaitForSeconds(0.3f);

		// Star counts 1 to 3 map to array indices 0 to 2.
		_resultStar[_missionClearStar - 1].SetActive(true);

		yield return new WaitForSeconds(0.2f);

		if (_selectMission < 51)
        {
			float _getClearExp = 0;

			_getClearExp = Mathf.Round(MissionRewardCal.MissionExp(_selectMission, _missionClearStar));

			_textResultExp.text = _getClearExp.ToString();

			int _level = PlayerPrefs.GetInt("UserLevel");
			int _exp = PlayerPrefs.GetInt("UserExp");
			int _nextLevelExp = (int)LevelExpCal.ExpCount(_level - 1);
			int _nextLevelMaxExp = (int)LevelExpCal.ExpCount(_level + 1);

			_exp += (int)_getClearExp;

			PlayerPrefs.SetInt("UserExp", _exp);
			_textResultExp.transform.parent.gameObject.SetActive(true);

			// A level-up happens once experience reaches ExpCount(_level + 1). The new level is
			// recomputed from total experience, but only one stat point is added per completion.
			if (_exp >= _nextLevelMaxExp)
			{
				yield return new WaitForSeconds(0.2f);

				_level = LevelExpCal.LevelCount(_exp);
				PlayerPrefs.SetInt("UserLevel", _level);

				_uiLevelupE.SetActive(true);

				Text _textNewLevel = GameObject.Find("Text_NewLevel").GetComponent<Text>();
				_textNewLevel.text = "Lv." + _level;

				int _statsPoint = PlayerPrefs.GetInt("StatsPoint");
				_statsPoint += 1;
				PlayerPrefs.SetInt("StatsPoint", _statsPoint);
			}

			yield return new WaitForSeconds(0.2f);

			int _getClearCoin = MissionRewardCal.MissionCoin(_selectMission, _missionClearStar);

			int _userCoin = PlayerPrefs.GetInt("UserCoin");

			_userCoin += _getClearCoin;

			PlayerPrefs.SetInt("UserCoin", _userCoin);

			_textResultCoin.text = _getClearCoin.ToString();

			_textResultCoin.transform.parent.gameObject.SetActive(true);
		}

		// From mission 51 onward, the next and home buttons are hidden and the ending button takes
		// the home button's height. The home button is found before hiding, because
		// GameObject.Find only returns active objects.
		if (_selectMission >= 51)
        {
			GameObject.Find("Bn_GoNext").SetActive(false);

			GameObject _goHome = GameObject.Find("Bn_GoHome");
			_goHome.SetActive(false);

			GameObject _goEnding = GameObject.Find("Bn_GoEnding");
			_goEnding.transform.localPosition = new Vector3(0, _goHome.transform.localPosition.y, 0);
		}
	}

	/// <summary>
	/// Handles death only while in Play, so repeated calls during pause or game over do nothing. It
	/// shows a mode-specific banner: child 1 for Mission, child 2 for InfiniteFire. After 2 seconds
	/// it offers the continue panel if no continue was used and an ad is ready; otherwise it goes
	/// to MissionFail.
	/// </summary>
	IEnumerator PlayerHpZero()
	{
		if (_gameState == GameState.Play)
		{
			_gameState = GameState.Pause;

			if (_gameMode == GameMode.Mission)
            {
				_uiMiCom.transform.GetChild(1).gameObject.SetActive(true);
				_uiMiCom.SetActive(true);
			}

			if (_gameMode == GameMode.InfiniteFire)
			{
				_uiMiCom.transform.GetChild(2).gameObject.SetActive(true);
				_uiMiCom.SetActive(true);
			}

			yield return new WaitForSeconds(1.0f);

			_canWatchAds = UnityEngine.Advertisements.Advertisement.IsReady();
			yield return new WaitForSeconds(1.0f);

			if (!_onContinue && _canWatchAds)
			{
				_uiContinue.SetActive(true);
			}
			else
			{
				StartCoroutine(MissionFail());
			}
		}
	}

	void WatchAds()
    {
		// Marked before the ad is requested, so the continue cannot be offered again even if the
		// ad does not finish.
		_onContinue = true;

		AdsGetGold._adsGetGold.SendMessage("ShowAdStart");
	}

	/// <summary>
	/// Clears both death banners, revives the player, then waits 0.5 s before returning to Play so
	/// the revive happens before state-dependent logic resumes.
	/// </summary>
	IEnumerator PlayContinue()
    {
		_uiContinue.SetActive(false);
		_uiMiCom.transform.GetChild(1).gameObject.SetActive(false);
		_uiMiCom.transform.GetChild(2).gameObject.SetActive(false);
		_uiMiCom.SetActive(false);

		_player.SendMessage("PlayContinue");

		yield return new WaitForSeconds(0.5f);

		_gameState = GameState.Play;
	}

	void PlayGiveup()
	{
		_uiContinue.SetActive(false);

		StartCoroutine(MissionFail());
	}

	/// <summary>
	/// Ends the run as a loss. Mission mode shows the fail panel. InfiniteFire shows the game-over
	/// panel and saves the score only when it is strictly above the best loaded in Start.
	/// </summary>
	IEnumerator MissionFail()
	{
		_gameState = GameState.GameOver;

		_player.SendMessage("RigidbodyOff");

		yield return new WaitForSeconds(0f);

		bool _setHighScore = false;
		if (_gameMode == GameMode.Mission)
			_uiResultFail.SetActive(true);
		if (_gameMode == GameMode.InfiniteFire)
        {
			_uiResultGameOver.SetActive(true);

			if (_score > _highScore)
			{
				PlayerPrefs.SetInt("InfiniteFireScore", _score);

				_setHighScore = true;
			}
		}
		_uiResult.SetActive(true);
		_uiResult.transform.GetChild(0).SendMessage("DOPlayForward");

		SoundFxCreate(4);

		if (_setHighScore)
        {
			yield return new WaitForSeconds(0.5f);

			// Child 4 of the game-over panel is the new-record marker, shown half a second after
			// the panel.
			_uiResultGameOver.transform.GetChild(4).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Every kill adds to the count and the score, but the kill message is shown only in Mission
	/// mode.
	/// </summary>
	void MonsterKill(int _monId)
    {
		_killCount += 1;

		CountScore(_monId);
		if (_gameMode == GameMode.Mission)
        {
			string _killMonText = LanguageDataLoad._languageDataLoad._languageDb["TRANS_40"];
			StartCoroutine(ShowBattleMessageUi(_killMonText));
		}
	}

	void CountScore(int _value)
    {
		// The monster id indexes the MonsterState score table directly.
		int _getScore = MonsterState._monsterSkillScore[_value];

		_score += _getScore;

		_textScore.text = _score.ToString("###");
		_textScore.SendMessage("DOPlay");

		// The result-screen score is kept in step with the HUD, so the result panel needs no
		// update of its own.
		_textResultScore.text = _score.ToString("###");
	}

	public void HeroAttack()
	{
		_player.SendMessage("HeroAttack", Vector2.zero);
	}

	public void WeaponReload()
	{
		_player.SendMessage("WeaponReload");
	}

	/// <summary>
	/// Shows the key icon with its count while at least one key is held, and hides it at zero.
	/// </summary>
	void IconKeyOnOff()
	{
		if (_getKey > 0)
		{
			_iconKey.SetActive(true);

			_keyCountText.text = "x " + _getKey.ToString();
		}
		else
		{
			_iconKey.SetActive(false);
		}
	}

	void ChangeWeapon(int _slotId)
	{
		_selectWeaponSlot = _weaponSlots[_slotId];

		// The selection marker is moved onto the chosen slot's position.
		_signSelectWeaponSlot.transform.localPosition = _weaponSlots[_slotId].transform.localPosition;

		_player.SendMessage("ChangeWeapon", _slotId);
	}

	/// <summary>
	/// Puts the weapon in the first empty slot and selects it. When every slot is full, nothing
	/// happens and the pickup object stays in the scene. A null _item skips the pickup message, but
	/// the effect still plays.
	/// </summary>
	public void GetWeapon(int _id, GameObject _item)
    {
		int _slot = CheckEmptyWeaponSlot();

		if (_slot > -1)
		{
			_weaponSlots[_slot]._weaponId = _id;
			_weaponSlots[_slot].SendMessage("GetWeaponUpdateInfo");

			_selectWeaponSlot = _weaponSlots[_slot];

			_dropWeaponUiIcons[_slot].sprite = _weaponIconLink._spritese[_id];
			_dropWeaponUiIcons[_slot].gameObject.SetActive(true);

			_signSelectWeaponSlot.SetActive(true);

			_player.SendMessage("GetWeapon", _id);

			Debug.Log("Get Weapon " + _id);

			if (_item != null)
            {
				Destroy(_item);
				StartCoroutine(ShowItemMessageUi("You got a weapon"));
			}

			GameObjCopy(_ectFxLink._object[1], _player.transform, Vector3.zero, 2.0f);
		}
	}

	/// <summary>
	/// Frees the first slot holding this weapon id. If that slot was selected, selection moves to
	/// the lowest-index slot whose _onGet is still true. If no slot qualifies, the marker is hidden
	/// and the player drops its weapon.
	/// </summary>
	public void DropWeapon(int _id)
    {
		int _slot = -1;

		for (int i = 0; i < _weaponSlots.Length; i++)
        {
			if(_weaponSlots[i]._weaponId == _id)
            {
				_slot = i;
				break;
            }

        }

		if (_slot > -1)
		{
			_weaponSlots[_slot].SendMessage("DropWeaponUpdateInfo");
			_dropWeaponUiIcons[_slot].gameObject.SetActive(false);

			if (_weaponSlots[_slot] == _selectWeaponSlot)
			{
				int _selWeapon = -1;

				for (int i = 0; i < _weaponSlots.Length; i++)
				{
					if (_weaponSlots[i]._onGet)
					{
						_selWeapon = i;
						break;
					}
				}

				if (_selWeapon != -1)
					ChangeWeapon(_selWeapon);
				else
				{
					_signSelectWeaponSlot.SetActive(false);
					_player.SendMessage("DropWeapon");
				}
			}
		}
	}

	/// <summary>
	/// Item id 0 is a key, 999 completes the mission, and 1 does nothing.
	/// </summary>
	void GetItem(int _id)
    {
		if (_id == 0)
        {
			_getKey += 1;

			IconKeyOnOff();

			string _getItemText = LanguageDataLoad._languageDataLoad._languageDb["TRANS_39"];
			StartCoroutine(ShowItemMessageUi(_getItemText));

			GameObjCopy(_ectFxLink._object[1], _player.transform, Vector3.zero, 2.0f);
			SoundFxCreate(7);
		}

		if (_id == 1)
        {

        }

		if (_id == 999)
        {
			StartCoroutine(MissionComplete());
		}
    }

	void ShowNormalFx()
    {
		GameObjCopy(_ectFxLink._object[1], _player.transform, Vector3.zero, 2.0f);
	}

	/// <summary>
	/// Returns the index of the first slot with _onGet false, or -1 when all slots are taken.
	/// </summary>
	public int CheckEmptyWeaponSlot()
    {
		int _empty = -1;

		for (int i = 0; i < _weaponSlots.Length; i++)
        {
			if (!_weaponSlots[i]._onGet)
            {
				_empty = i;
				break;
			}
        }

		return _empty;
	}

	/// <summary>
	/// Shows the text in message group 0, then plays the group backwards two seconds later.
	/// </summary>
	IEnumerator ShowItemMessageUi(string _value)
	{
		_textBattleMessage[0].text = _value;

		_uiBattleMessageGroup[0].SendMessage("DOPlayForward");

		yield return new WaitForSeconds(2.0f);

		_uiBattleMessageGroup[0].SendMessage("DOPlayBackwards");
	}

	/// <summary>
	/// Same as ShowItemMessageUi but uses message group 1.
	/// </summary>
	IEnumerator ShowBattleMessageUi(string _value)
	{
		_textBattleMessage[1].text = _value;

		_uiBattleMessageGroup[1].SendMessage("DOPlayForward");

		yield return new WaitForSeconds(2.0f);

		_uiBattleMessageGroup[1].SendMessage("DOPlayBackwards");
	}

	/// <summary>
	/// Time scale 0 also suspends every WaitForSeconds coroutine here until GameContinue restores
	/// it to 1.
	/// </summary>
	void GamePause()
    {
		_gameState = GameState.Pause;
		_uiPause.SetActive(true);
		Time.timeScale = 0;
	}

	void GameContinue()
	{
		_gameState = GameState.Play;
		_uiPause.SetActive(false);
		Time.timeScale = 1;
	}

	/// <summary>
	/// Same pause as GamePause, but with the weapon list shown instead of the pause menu.
	/// </summary>
	void GamePauseWeaponList()
	{
		_gameState = GameState.Pause;
		_uiWeaponList.SetActive(true);
		Time.timeScale = 0;
	}

	void GameContinueWeaponList()
	{
		_gameState = GameState.Play;
		_uiWeaponList.SetActive(false);
		Time.timeScale = 1;
	}

	/// <summary>
	/// Hides the HUD while the map is open; HideWorldMap restores it and resumes time.
	/// </summary>
	void ShowWorldMap()
    {
		_gameState = GameState.Pause;

		_uiMain.SetActive(false);

		_uiWorldMap.SetActive(true);
		_worldMap.SetActive(true);

		Time.timeScale = 0;
	}

	void HideWorldMap()
    {
		_gameState = GameState.Play;
		_uiWorldMap.SetActive(false);

		_worldMap.SetActive(false);

		_uiMain.SetActive(true);

		Time.timeScale = 1;
	}

	/// <summary>
	/// Time scale is reset first because these scene changes can be called from a paused screen.
	/// </summary>
	public void GoLobbyScene()
	{
		Time.timeScale = 1;
		_uiLoading.SetActive(true);
		_uiLoading.SendMessage("StartMoveScene", "0_Intro");
	}

	void GoEnding()
    {
		_uiEnding.SetActive(true);
	}

	public void GoReplay()
	{
		Time.timeScale = 1;

		_uiLoading.SetActive(true);
		_uiLoading.SendMessage("StartMoveScene", "1_BattlePlay");
	}

	/// <summary>
	/// The next mission number is written before loading, so the reloaded battle scene's Awake
	/// picks it up.
	/// </summary>
	public void GoNextScene()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetInt("SelectMission", _selectMission + 1);
		_uiLoading.SetActive(true);
		_uiLoading.SendMessage("StartMoveScene", "1_BattlePlay");
	}

	/// <summary>
	/// Copies an object under a parent with unit scale at a local position. A destroy time of 0
	/// keeps the copy indefinitely.
	/// </summary>
	void GameObjCopy(GameObject _origin, Transform _parent, Vector3 _position, float _destroyTime)
    {
		GameObject _getCopy = Instantiate(_origin);
		_getCopy.transform.SetParent(_parent);
		_getCopy.transform.localScale = Vector3.one;
		_getCopy.transform.localPosition = _position;
		_getCopy.SetActive(true);

		if (_destroyTime != 0f)
		{
			Destroy(_getCopy, _destroyTime);
		}
	}

	/// <summary>
	/// Values other than 0 or 1 leave both control panels unchanged, but are still forwarded to the
	/// player.
	/// </summary>
	public void ToggleControlType(int _value)
    {
		if (_value == 0)
        {
			_controlType = 0;

			_controlTypeA.SetActive(true);
			_controlTypeB.SetActive(false);
		}
		else if (_value == 1)
		{
			_controlType = 1;

			_controlTypeA.SetActive(false);
			_controlTypeB.SetActive(true);
		}

		_player.SendMessage("ToggleControlType", _value);
	}

	/// <summary>
	/// Switches between camera 0 and camera 1 and keeps _playCamera pointing at the active one. The
	/// skill effects group is shown only with camera 0.
	/// </summary>
	void ToggleCameraType()
	{
		if(_cameraType == 1)
        {
			_cameraType = 0;
			_cameraAll[0].gameObject.SetActive(true);
			_cameraAll[1].gameObject.SetActive(false);

			_playCamera = _cameraAll[0];

			_uiCameraTypeA.SetActive(true);
			_uiCameraTypeB.SetActive(false);

			_fxSkillGroup.SetActive(true);
		}
		else if (_cameraType == 0)
        {
			_cameraType = 1;
			_cameraAll[0].gameObject.SetActive(false);
			_cameraAll[1].gameObject.SetActive(true);

			_playCamera = _cameraAll[1];

			_uiCameraTypeA.SetActive(false);
			_uiCameraTypeB.SetActive(true);

			_fxSkillGroup.SetActive(false);
		}

		// Subscribers are notified after _playCamera is updated, so they can read the new camera.
		_cameraChange();

		_player.SendMessage("AnimationIdle");
	}

	void CallFireType()
    {
		// Each flag independently shows its fire-button UI; both, one or neither can be visible.
		bool _onA = bool.Parse(PlayerPrefs.GetString("FireTypeA"));
		bool _onB = bool.Parse(PlayerPrefs.GetString("FireTypeB"));

		_uiFireTypeA.SetActive(false);
		_uiFireTypeB.SetActive(false);

		if (_onA)
        {
			_uiFireTypeA.SetActive(true);
		}

		if (_onB)
        {
			_uiFireTypeB.SetActive(true);
		}
    }

	/// <summary>
	/// Runs only when camera 0 is active. Thirty steps of 0.3 reduce the field of view by 9 degrees
	/// over about 1.5 seconds (30 × 0.05 s).
	/// </summary>
	IEnumerator CameraZoomIn()
    {
		if (_playCamera == _cameraAll[0])
        {
			for(int i = 0; i < 30; i++)
            {
				_playCamera.fieldOfView -= 0.3f;
				yield return new WaitForSeconds(0.05f);
			}
		}
    }

	/// <summary>
	/// Plays a sound by activating a fresh copy of the indexed object; the copy is not destroyed
	/// here.
	/// </summary>
	public void SoundFxCreate(int _num)
    {
		GameObject _fxAudio = Instantiate(_soundsLink._object[_num]);

		_fxAudio.SetActive(true);
	}

	/// <summary>
	/// Toggles the stored original at that index rather than a copy.
	/// </summary>
	public void SoundFxSet(int _num, bool _value)
    {
		_soundsLink._object[_num].SetActive(_value);
    }
}
