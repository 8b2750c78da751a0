/*
 * Drives the save and load screens for user data kept on a web server: it reads and checks the
 * typed id and password, shows or hides panels, and hands the work to WebWwwMgr and
 * GameDataSaveMgr found on the same GameObject. Saving runs StartUserDataSave, then DataSaveStart,
 * and ends when WebWwwMgr calls CompleteDataSave or FailDataSave by name. Loading runs
 * StartUserDataLoad, then DataLoadStart, then CompleteDataLoad passes the downloaded text to
 * GameDataSaveMgr. ShowLoadHeaderData, OkReadData and CompleteDataRead then confirm, read and
 * finish the load. The static field lets WebWwwMgr reach this instance, and the id and password
 * fields hold values between these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

public partial class GameDataWebMgr : MonoBehaviour {

    // 싱글턴 설정
    public static GameDataWebMgr _gameDataWebMgr = null;

    // 인스펙터 연결
    public Text _logSaveText;
    public Text _logLoadText;
    public Text _messageBoxText;
    public Text _loadHeaderText;

    public InputField _inputSaveId;
    public InputField _inputSavePw;
    public InputField _inputSavePwAgain;

    public InputField _inputLoadId;
    public InputField _inputLoadPw;
    public GameObject _panelLoading;
    public GameObject _panelReadHeaderInfo;
    public GameObject _panelDataSave;
    public GameObject _panelDataLoad;
    public GameObject _panelMessage;

    // 변수 선언
    private string _saveid;
    /// <summary>
    /// The id and password are kept here between validation and the upload call in DataSaveStart.
    /// </summary>
    private string _savepw;
    private string _savepwa;
    private string _savedata;

    /// <summary>
    /// Read again by CompleteDataRead to report the finished download, so it must still hold the id
    /// that was actually loaded.
    /// </summary>
    private string _loadid;
    private string _loadpw;


    // 스크립트 연결
    WebWwwMgr _webWwwMgr;
    GameDataSaveMgr _gameDataSaveMgr;

    // -------------------------------------------------

    void Awake()
    {
        // Set in Awake so it exists before any Start runs; if several instances exist, the last
        // one to wake is the one WebWwwMgr reports to.
        _gameDataWebMgr = this;
    }

    void Start ()
    {
        // GetComponent only looks on this GameObject, so both components must sit beside this one
        // or these fields stay null.
        _webWwwMgr = GetComponent<WebWwwMgr>();
        _gameDataSaveMgr = GetComponent<GameDataSaveMgr>();
	}

    // 데이터 저장
    public void StartUserDataSave()
    {
        // 데이터 받기
        _saveid = _inputSaveId.text;
        _savepw = _inputSavePw.text;
        _savepwa = _inputSavePwAgain.text;

        // All three fields must pass NameStringCheck before the two passwords are compared, so a
        // bad character shows the alphanumeric message even when the passwords also differ.
        if(NameStringCheck(_saveid) == true && NameStringCheck(_savepw) == true && NameStringCheck(_savepwa) == true)
        {
            if( _savepw == _savepwa)
            {
                // 본격적인 데이터전송 단계
                DataSaveStart();
            }
            else
            {
                string _logtext = "Please check your password again.";
                StartCoroutine(ShowSaveLogText(_logtext));
            }
        }
        else
        {
            string _logtext = "Use only alphanumeric characters.";
            StartCoroutine(ShowSaveLogText(_logtext));
        }
    }

    // 데이터 저장 시작
    void DataSaveStart()
    {
        PanelOnOff(_panelLoading, true);
        // The save string comes from GameDataSaveMgr; the loading panel stays up until WebWwwMgr
        // answers through CompleteDataSave or FailDataSave.
        _savedata = _gameDataSaveMgr.SaveData();
        _webWwwMgr.UploadUserData(_saveid, _savepw, _savedata);
    }

    // 데이터 업로드를 완료한 후
    IEnumerator CompleteDataSave()
    {
        // Called by name through SendMessage from WebWwwMgr, so renaming it breaks the save reply
        // without a compile error; the save panel closes after the same 2 seconds the message box
        // stays up.
        PanelOnOff(_panelLoading, false);
        string _text = "Saving is complete.";
        StartCoroutine(ShowMessageBox(_text));
        yield return new WaitForSeconds(2);
        HidePanelDataSave();
    }

    // 데이터 업로드를 실패한 후
    void FailDataSave()
    {
        // Only clears the loading panel; the error text is shown separately by WebWwwMgr through
        // ShowSaveLogText.
        PanelOnOff(_panelLoading, false);
    }

    // -------------------------------------------------

    // 데이터 불러오기
    public void StartUserDataLoad()
    {
        // 데이터 받기
        _loadid = _inputLoadId.text;
        _loadpw = _inputLoadPw.text;

        // 숫자와 영문 이외의 문자는 사용할 수 없도록 예외처리 해준다.
        if(NameStringCheck(_loadid) == true && NameStringCheck(_loadpw) == true)
        {
            // 본격적인 데이터 로딩 시작
            DataLoadStart();
        }
        else
        {
            string _logtext = "Use only alphanumeric characters.";
            StartCoroutine(ShowLoadLogText(_logtext));
        }
    }

    void DataLoadStart()
    {
        PanelOnOff(_panelLoading, true);
        _webWwwMgr.DownloadUserData(_loadid, _loadpw);
    }

    // 데이터 다운로드를 완료한 후
    void CompleteDataLoad(string _data)
    {
        // The downloaded text is stored on GameDataSaveMgr before ReadHeader runs, so ReadHeader
        // works on this download.
        _gameDataSaveMgr._loadData = _data;
        _gameDataSaveMgr.ReadHeader();
        PanelOnOff(_panelLoading, false);
    }

    // 데이터 다운로드를 실패한 후
    void FailDataLoad()
    {
        PanelOnOff(_panelLoading, false);
    }

    // 로딩한 데이터를 확인한후 최종적으로 데이터 로딩으로 진입
    public void ShowLoadHeaderData(string _date)
    {
        string _text = "\nThere is saved data.";
        // The given text comes first, then the notice on a new line, e.g. a date string followed
        // by the saved-data line.
        _loadHeaderText.text = _date + _text;
        PanelOnOff(_panelReadHeaderInfo, true);
    }

    public void OkReadData()
    {
        // The header panel stays open here and is closed later by CompleteDataRead or
        // CancelReadData.
        _gameDataSaveMgr.ReadData();
    }

    public void CancelReadData()
    {
        PanelOnOff(_panelReadHeaderInfo, false);
    }

    // 데이터 읽기 완료 후 
    void CompleteDataRead()
    {
        HidePanelDataLoad();
        PanelOnOff(_panelReadHeaderInfo, false);
        string _text = "Loading is complete. \n \n Restart the game to apply \nthe data.";
        StartCoroutine(ShowMessageBox(_text));
        // DownloadCheck is started by name on WebWwwMgr with the id that was loaded, so it reports
        // the finished download for that id.
        _webWwwMgr.SendMessage("DownloadCheck", _loadid);
        // GameQuit waits the same 2 seconds as the message box, so the message is visible before
        // the application closes.
        StartCoroutine(GameQuit());
    }

    // -------------------------------------------------

    // PanelDataSave 호출 버튼
    public void ShowPanelDataSave()
    {
        PanelOnOff(_panelDataSave, true);
    }

    // 최초 PanelDataSave로 리턴 버튼
    public void HidePanelDataSave()
    {
        PanelOnOff(_panelDataSave, false);
    }

    // PanelDataLoad 호출 버튼
    public void ShowPanelDataLoad()
    {
        PanelOnOff(_panelDataLoad, true);
    }

    // 최초 PanelDataLoad로 리턴 버튼
    public void HidePanelDataLoad()
    {
        PanelOnOff(_panelDataLoad, false);
    }

    // -------------------------------------------------

    // Panel on/off
    void PanelOnOff(GameObject _target, bool _on)
    {
        // A null panel is skipped, so unassigned inspector slots do nothing instead of throwing.
        if (_target != null)
        {
            if (_on == true)
            {
                _target.SetActive(true);
            }
            else
            {
                _target.SetActive(false);
            }
        }
    }

    // 숫자와 영문 이외의 문자는 사용할 수 없도록 예외처리 해준다.
    bool NameStringCheck(string _text)
    {
        // 영문 대소문자와 숫자만 체크
        bool _check = false;

        // The pattern matches any character that is not a letter, digit or underscore, so
        // underscores pass too; e.g. "a_1" has no match and passes, while "a-1" matches on '-' and
        // fails.
        Regex _regex = new Regex("[^a-zA-Z_0-9]");

        bool _b = _regex.IsMatch(_text);

        if (_b == true)
        {
            _check = false;
        }
        else
        {
            _check = true;
        }

        // 한글자만 입력하지 못하도록 제한
        if (_check == true)
        {
            // Strings of length 0 or 1 fail, so an empty field is rejected here: "" has no regex
            // match but length 0 gives false, and "ab" is among the shortest passing inputs.
            if(_text.Length > 1)
            {
                _check = true;
            }
            else
            {
                _check = false;
            }
        }

        return _check;
    }

    // -------------------------------------------------

    // 상태메세지를 보여줌
    IEnumerator ShowMessageBox(string _text)
    {
        _messageBoxText.text = _text;
        // Each call clears the box after its own 2 seconds, so overlapping calls share one box and
        // the earliest timer clears it.
        _panelMessage.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        _messageBoxText.text = string.Empty;
        _panelMessage.SetActive(false);
    }

    // 로그 텍스트를 보여준 후, 2초 뒤 사라지게 함.
    IEnumerator ShowSaveLogText(string _text)
    {
        // Also named in WebWwwMgr's SendMessage calls, so its name and single string parameter are
        // part of that contract.
        _logSaveText.text = _text;
        yield return new WaitForSeconds(2.0f);
        _logSaveText.text = string.Empty;
    }

    IEnumerator ShowLoadLogText(string _text)
    {
        _logLoadText.text = _text;
        yield return new WaitForSeconds(2.0f);
        _logLoadText.text = string.Empty;
    }

    // -------------------------------------------------

    IEnumerator GameQuit()
    {
        yield return new WaitForSeconds(2.0f);
        Application.Quit();
    }
}
