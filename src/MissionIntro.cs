/*
 * Plays the pre-mission dialog for the current map, then starts the mission by sending
 * StartMission to PlayScene. DialogStart reads the dialog number range from MapTool's MapInfo. A
 * coroutine shows each line in one of two panels and waits for NextMessage, while SkipMessage ends
 * the sequence at once. Awake publishes the instance and finds the HeadSpriteLink object for
 * portraits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MissionIntro : MonoBehaviour
{
    public static MissionIntro _missionIntro;
    public MissionDialogUi[] _missionDialogItems;
    public GameObject _dialogNextBn;
    public GameObject _dialogSkipBn;
    private string[] _dialogText;

    private SpriteLink _headSpriteLink;
    private MapInfo _mapInfo;
    private bool _next;

    private void Awake()
    {
        _missionIntro = this;
        _headSpriteLink = GameObject.Find("HeadSpriteLink").GetComponent<SpriteLink>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    void DialogStart()
    {
        _mapInfo = MapTool._mapTool.MapInfoObj();

        // A start number of 0 means the mission has no dialog.
        if (_mapInfo._dialogNumStart == 0)
        {
            PlayScene._playScene.SendMessage("StartMission");
        }
        else
        {
            StartCoroutine(DialogStartAll());
        }
    }

    IEnumerator DialogStartAll()
    {
        // The range is inclusive: start 3 and end 5 give three lines, 3, 4 and 5.
        int _dialogTotalNum = (_mapInfo._dialogNumEnd - _mapInfo._dialogNumStart)+1;

        for (int i = 0; i < _dialogTotalNum; i++)
        {
            _missionDialogItems[0]._group.SetActive(false);
            _missionDialogItems[1]._group.SetActive(false);

            int _dialogNum = _mapInfo._dialogNumStart + i;
            MissionDialog._missionDialog.CallDialog(_dialogNum);

            // Both panels stay hidden for 0.1 seconds before the new line appears.
            yield return new WaitForSeconds(0.1f);

            // The position selects the panel, so it must be 0 or 1.
            int _dialogPosition = MissionDialog._missionDialog._dialogPosition;

            // "@" stands for the player: the saved user name and the selected head sprite replace
            // the XML speaker.
            if (MissionDialog._missionDialog._speakerName == "@")
            {
                _missionDialogItems[_dialogPosition]._textName.text = PlayerPrefs.GetString("UserName");
                _missionDialogItems[_dialogPosition]._pic.sprite = _headSpriteLink._spritese[PlayerPrefs.GetInt("SelectHead")];
            }

            if (MissionDialog._missionDialog._speakerName != "@")
            {
                _missionDialogItems[_dialogPosition]._textName.text = MissionDialog._missionDialog._speakerName;
                _missionDialogItems[_dialogPosition]._pic.sprite = _headSpriteLink._spritese[MissionDialog._missionDialog._speakerPortrait];
            }
            _missionDialogItems[_dialogPosition]._textMessage.text = MissionDialog._missionDialog._dialogText;

            _missionDialogItems[_dialogPosition]._group.SetActive(true);
            // Rewinds and replays the panel's tween so each line animates in from the start.
            _missionDialogItems[_dialogPosition]._group.SendMessage("DORewind");
            _missionDialogItems[_dialogPosition]._group.SendMessage("DOPlayForward");

            PlayScene._playScene.SoundFxCreate(9);

            yield return new WaitForSeconds(1.0f);

            // The buttons appear one second after the line, so it cannot be passed before then.
            _dialogNextBn.SetActive(true);
            _dialogSkipBn.SetActive(true);

            // Waits until NextMessage sets _next. A skip stops this loop.
            do
            {
                yield return null;
            }
            while (!_next);

            _dialogNextBn.SetActive(false);
            _dialogSkipBn.SetActive(false);

            // Cleared so the next line waits for its own press.
            _next = false;

            yield return new WaitForSeconds(0.2f);
        }

        PlayScene._playScene.SendMessage("StartMission");
    }

    void NextMessage()
    {
        Debug.Log("Next!!");
        _next = true;
    }

    void SkipMessage()
    {
        Debug.Log("Skip!!");
        // The dialog coroutine is stopped, so it does not send StartMission a second time.
        StopAllCoroutines();
        PlayScene._playScene.SendMessage("StartMission");
    }
}
