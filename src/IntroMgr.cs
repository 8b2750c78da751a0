/*
 * Drives the intro scene. On first run it seeds PlayerPrefs with default profile values, and in
 * Start it finds the UI widgets, then shows name, head, weapon, level, coins and high score.
 * Selections and coin changes are written to PlayerPrefs first, and the display is rebuilt by
 * rereading them, so PlayerPrefs is the shared state between the methods. Inventory panels open
 * and close through coroutines that wait for the slide-out animation before switching panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;
using UnityEngine.SceneManagement;

public partial class IntroMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can call AddCoin, SelectHead and similar methods without a
    /// scene lookup.
    /// </summary>
    public static IntroMgr _introMgr;

    int _selectHeadNum;
    int _selectWeaponNum;

    public SpriteLink _weaponIconLink;
    public SpriteLink _headIconLink;

    public ObjectLink _soundsLink;

    public GameObject _playerHead;
    public GameObject _playerWeapon;
    public GameObject _uiLoading;
    public GameObject _uiMissionList;
    public GameObject _uiShop;
    public GameObject _uiInven;
    public GameObject _uiAvatar;
    public GameObject _uiWeapon;
    public GameObject _fxHeadChange;
    public GameObject _uiExit;
    public GameObject _uiNotice;

    /// <summary>
    /// Cached copies of PlayerPrefs values. The coin methods reread the stored value before
    /// changing it, so this cache is not the source of truth.
    /// </summary>
    int _userLv;
    int _userExp;
    int _userExpPre;
    int _userExpNex;
    int _userCoin;    

    /// <summary>
    /// Tracks whether the inventory panel is slid in, so AllInvenUiHide knows whether it must play
    /// the closing animation first.
    /// </summary>
    bool _invenOpen;

    Text _textUserName;
    Text _textUserLv;
    Text _textUserExp;
    Text _textUserCoin;
    Text _textWeaponStats;
    Text _textWeaponLv;
    Text _textWeaponName;    

    Image _selectWeaponIcon;
    Image _expBar;

    int _highScore;
    public Text _txHighScore;

    private void Awake()
    {
        _introMgr = this;


        // Runs in Awake so the defaults exist before Start reads any of them.
        if (!PlayerPrefs.HasKey("Install"))
        {
            FirstInstall();
        }
    }

    void Start()
    {        
        // GameObject.Find only locates active objects, so these named widgets must be active when
        // Start runs. CallPlayerWeapon and CallUserLv below depend on them.
        _selectWeaponIcon = GameObject.Find("SelectWeapon_Icon").GetComponent<Image>();
        _textUserName = GameObject.Find("Text_UserName").GetComponent<Text>();
        _textUserLv = GameObject.Find("Text_Player_Lv").GetComponent<Text>();
        _textUserExp = GameObject.Find("Text_Player_Exp").GetComponent<Text>();
        _textUserCoin = GameObject.Find("Text_Player_Coin").GetComponent<Text>();        
        _textWeaponStats = GameObject.Find("Text_WeaponStats").GetComponent<Text>();
        _textWeaponLv = GameObject.Find("Text_Weapon_Lv").GetComponent<Text>();
        _textWeaponName = GameObject.Find("Text_WeaponName").GetComponent<Text>();        
        _expBar = GameObject.Find("Image_ExpBar").GetComponent<Image>();

        _highScore = PlayerPrefs.GetInt("InfiniteFireScore");
        _txHighScore.text = _highScore.ToString();

        CallUserName();
        CallPlayerHead();
        CallPlayerWeapon();
        CallUserLv();        
        CallNotice();
    }

    void CallPlayerHead()
    {
        _selectHeadNum = PlayerPrefs.GetInt("SelectHead");
        if (_playerHead != null)
        {
            Destroy(_playerHead.gameObject);
        }        
        // The prefab path is built from the stored head number, for example head 3 loads
        // "PlayerHead/PlayerHead_3".
        _playerHead = Instantiate(Resources.Load("PlayerHead/PlayerHead_" + _selectHeadNum.ToString())) as GameObject;
        _playerHead.transform.SetParent(GameObject.Find("PlayerHead").transform);
        // Local scale, rotation and position are reset after parenting so the model sits at the
        // mount point whatever its prefab transform was.
        _playerHead.transform.localScale = Vector3.one;
        _playerHead.transform.localEulerAngles = Vector3.zero;
        _playerHead.transform.localPosition = Vector3.zero;
        // Sent after the new head exists so the stats manager refreshes for the new selection.
        PlayerStatsMgr._playerStatsMgr.SendMessage("StatsUpdateHead");        
    }

    public void SelectHead(int _num)
    {
        _selectHeadNum = _num;
        // Stored before CallPlayerHead, because that method reloads the number from PlayerPrefs
        // rather than from the argument.
        PlayerPrefs.SetInt("SelectHead", _num);
        CallPlayerHead();
        ShowItemChangeFx();
    }

    void CallPlayerWeapon()
    {
        _selectWeaponNum = PlayerPrefs.GetInt("SelectWeapon");
        if (_playerWeapon != null)
        {
            Destroy(_playerWeapon.gameObject);
        }
        _playerWeapon = Instantiate(Resources.Load("Weapon/Weapon_" + _selectWeaponNum.ToString())) as GameObject;
        _playerWeapon.transform.SetParent(GameObject.Find("WeaponBox").transform);
        _playerWeapon.transform.localScale = Vector3.one;
        _playerWeapon.transform.localEulerAngles = Vector3.zero;
        _playerWeapon.transform.localPosition = Vector3.zero;

        // The weapon number indexes the icon sprite list, the level key and WeaponState._name
        // alike.
        _selectWeaponIcon.sprite = _weaponIconLink._spritese[_selectWeaponNum];

        int _lv = PlayerPrefs.GetInt("WeaponLv_" + _selectWeaponNum.ToString());
        _textWeaponLv.text = _lv.ToString();
        int _magazine = WeaponState.MagazineCal(_selectWeaponNum, _lv);
        int _atk = WeaponState.AtkCal(_selectWeaponNum, _lv);
        // Shows the magazine size on the first line and attack on the second, both computed from
        // weapon number and stored level.
        _textWeaponStats.text = _magazine.ToString() + "\n" + _atk.ToString();
        _textWeaponName.text = WeaponState._name[_selectWeaponNum];
    }

    public void SelectWeapon(int _num)
    {
        _selectWeaponNum = _num;
        PlayerPrefs.SetInt("SelectWeapon", _num);
        CallPlayerWeapon();
        ShowItemChangeFx();
    }

    void CallUserLv()
    {
        _userLv = PlayerPrefs.GetInt("UserLevel");
        _userExp = PlayerPrefs.GetInt("UserExp");        
        _userCoin = PlayerPrefs.GetInt("UserCoin");
        // The bar covers only the experience inside the current level. For example, with level
        // bounds of 100 and 250 and 175 experience, fill is 75 / 150 = 0.5.
        _userExpPre = (int)LevelExpCal.ExpCount(_userLv);
        _userExpNex = (int)LevelExpCal.ExpCount(_userLv + 1);
        float _nextCount = _userExpNex - _userExpPre;
        float _currentCount = _userExp - _userExpPre;               
        _textUserLv.text = _userLv.ToString();
        _textUserExp.text = _userExp.ToString() + "/" + _userExpNex.ToString();
        // A format of only # placeholders renders zero as an empty string, so zero is written as
        // "0" explicitly.
        _textUserCoin.text = _userCoin.ToString("###,###");
        if (_userCoin == 0)
        {
            _textUserCoin.text = "0";
        }
        _expBar.fillAmount = _currentCount / _nextCount;

        // Levels of 99 or more display as 99 with "MAX" and a full bar. Only the cached field is
        // clamped, not the stored value.
        if (_userLv >= 99)
        {
            _userLv = 99;
            _textUserLv.text = _userLv.ToString();
            _textUserExp.text = "MAX";
            _expBar.fillAmount = 1.0f;
        }
    }

    void CallUserName()
    {
        _textUserName.text = PlayerPrefs.GetString("UserName");
    }

    void ChangePlayerName(string _value)
    {
        PlayerPrefs.SetString("UserName", _value);
        // The same name is written under two keys, matching FirstInstall.
        PlayerPrefs.SetString("TM_playerName", _value);
        _textUserName.text = _value;
    }

    public void AddCoin(int _value)
    {
        // Reads the stored balance first so the change builds on the persisted value rather than
        // on the cached field.
        _userCoin = PlayerPrefs.GetInt("UserCoin");
        _userCoin += _value;
        PlayerPrefs.SetInt("UserCoin", _userCoin);
        _textUserCoin.text = _userCoin.ToString("###,###");        
    }

    public void SpendCoin(int _value)
    {
        _userCoin = PlayerPrefs.GetInt("UserCoin");
        _userCoin -= _value;
        PlayerPrefs.SetInt("UserCoin", _userCoin);
        _textUserCoin.text = _userCoin.ToString("###,###");
        if (_userCoin == 0)
        {
            _textUserCoin.text = "0";
        }
    }

    IEnumerator GoPaintScene()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("CubePaint");
    }

    public void GoBattleScene(int _value)
    {
        // Stored before the loader starts so the battle scene can read which mission was chosen.
        PlayerPrefs.SetInt("SelectMission", _value);
        _uiLoading.SetActive(true);
        _uiLoading.SendMessage("StartMoveScene", "1_BattlePlay");        
    }

    void ShowMissionList()
    {
        _uiMissionList.SetActive(true);
        _uiMissionList.transform.GetChild(0).SendMessage("DOPlayForward");
    }

    IEnumerator HideMissionList()
    {
        // Plays the panel tween in reverse and waits 0.3 s so the list is hidden only after the
        // animation.
        _uiMissionList.transform.GetChild(0).SendMessage("DOPlayBackwards");
        yield return new WaitForSeconds(0.3f);
        _uiMissionList.SetActive(false);
    }

    IEnumerator ShowShopUi()
    {
        // Waits for the previous panel to close, so only one of shop, avatar and weapon is active
        // when the inventory slides back in.
        yield return StartCoroutine(AllInvenUiHide());
        _uiShop.SetActive(true);
        _uiInven.SendMessage("DOPlayForward");
        _invenOpen = true;        
    }

    IEnumerator ShowAvatarUi()
    {
        yield return StartCoroutine(AllInvenUiHide());
        _uiAvatar.SetActive(true);        
        _uiInven.SendMessage("DOPlayForward");
        _invenOpen = true;
    }

    IEnumerator ShowWeaponUi()
    {
        yield return StartCoroutine(AllInvenUiHide());
        _uiWeapon.SetActive(true);
        _uiInven.SendMessage("DOPlayForward");
        _invenOpen = true;
    }

    void HideInvenUi()
    {
        _uiInven.SendMessage("DOPlayBackwards");
        _invenOpen = false;
    }

    IEnumerator AllInvenUiHide()
    {
        if (_invenOpen)
        {             
            // The 0.3 s wait runs only when the inventory is open, so the first opening switches
            // panels immediately.
            _uiInven.SendMessage("DOPlayBackwards");
            yield return new WaitForSeconds(0.3f);
        }
        _uiShop.SetActive(false);
        _uiAvatar.SetActive(false);
        _uiWeapon.SetActive(false);        
    }

    void ShowItemChangeFx()
    {
        GameObject _clone = Instantiate(_fxHeadChange);
        // The effect is cloned under the original's parent at its local position, so each
        // selection spawns a fresh effect and the template stays as it is.
        _clone.transform.SetParent(_fxHeadChange.transform.parent);
        _clone.transform.localScale = Vector3.one;
        _clone.transform.localPosition = _fxHeadChange.transform.localPosition;
        _clone.SetActive(true);
    }

    void ShowExit()
    {
        _uiExit.SetActive(true);
    }

    void CallNotice()
    {
        // A missing key reads as 0, so the notice appears once and the stored flag suppresses it
        // afterwards.
        if (PlayerPrefs.GetInt("NoticeCall") == 0)
        {
            _uiNotice.SetActive(true);
            PlayerPrefs.SetInt("NoticeCall", 1);
        }
    }

    public void SoundFxCreate(int _num)
    {
        // Instantiates the sound prefab at the given index in the link's _object list and
        // activates the copy.
        GameObject _clip = Instantiate(_soundsLink._object[_num]);
        _clip.SetActive(true);
    }

    void GameQuit()
    {
        Application.Quit();
    }

    void FirstInstall()
    {
        // Random.Range with int arguments excludes the maximum, so the number is 1 to 9998, padded
        // to four digits, for example "User0042".
        string _randomName = "User" + string.Format("{0:0000}", Random.Range(1, 9999));
        
        PlayerPrefs.SetString("UserName", _randomName);
        PlayerPrefs.SetString("TM_playerName", _randomName);

        // Appends the current day and month, unpadded, after a random number from 2000 to 9998.
        string _cs = "Player" + Random.Range(2000, 9999).ToString();
        _cs += System.DateTime.Now.Day.ToString() + System.DateTime.Now.Month.ToString();
        PlayerPrefs.SetString("CsCode", _cs);

        PlayerPrefs.SetInt("UserLevel", 1);
        PlayerPrefs.SetInt("UserExp", 1);
        PlayerPrefs.SetInt("UserCoin", 0);
        PlayerPrefs.SetInt("StatsPoint", 0);

        // Seeds three player stats, 12 head levels and 30 weapon levels. Only head 0 and weapon 0
        // then start at level 1, and all other heads and weapons stay at 0.
        for (int a = 0; a < 3; a++)
        {
            PlayerPrefs.SetInt("PlayerStats_" + a.ToString(), 1);
        }

        for (int b = 0; b < 12; b++)
        {
            PlayerPrefs.SetInt("HeadLv_" + b.ToString(), 0);
        }

        PlayerPrefs.SetInt("HeadLv_0", 1);

        for (int b = 0; b < 30; b++)
        {
            PlayerPrefs.SetInt("WeaponLv_" + b.ToString(), 0);
        }

        PlayerPrefs.SetInt("WeaponLv_0", 1);

        // Missions 1 to 100 start at -1, and mission 1 is then set to 0 as the only playable one.
        for (int m = 1; m < 101; m++)
        {
            PlayerPrefs.SetInt("MissionInfo_" + m.ToString(), -1);
        }
        PlayerPrefs.SetInt("MissionInfo_1", 0);
        PlayerPrefs.SetInt("InfiniteFireScore", 0);

        PlayerPrefs.SetString("Vibrate", "False");
        PlayerPrefs.SetString("Sounds", "True");
        PlayerPrefs.SetString("FireTypeA", "False");
        PlayerPrefs.SetString("FireTypeB", "True");

        // Written last, so Awake treats the install as done only after every default above is
        // stored.
        PlayerPrefs.SetInt("Install", 1);
    }    
}
