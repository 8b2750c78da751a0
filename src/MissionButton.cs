/*
 * A mission select button. Start wires the click, shows the mission number and reads
 * "MissionInfo_<id>" from PlayerPrefs to set its look. A click opens the battle scene through
 * IntroMgr unless the mission is locked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class MissionButton : MonoBehaviour
{
    public Text _textId;
    public int _id;
    public int _info;
    public GameObject[] _star;
    public GameObject _imgLock;
    Button btn;

    // Start is called before the first frame update
    void Start()
    {
        Button _btn = this.GetComponent<Button>();
        _btn.onClick.AddListener(GoMission);

        _textId.text = _id.ToString();
        CallInfo();
    }

    void CallInfo()
    {
        // A negative value means locked, 0 means unlocked with no stars, and a positive value is
        // the star count; a missing key reads as 0.
        _info = PlayerPrefs.GetInt("MissionInfo_" + _id);

        if (_info > 0)
        {
            // The star count must not exceed _star.Length.
            for (int i = 0; i < _info; i++)
            {
                _star[i].SetActive(true);
            }
        }
        else if (_info == 0)
        {
            _imgLock.SetActive(false);
            _textId.gameObject.SetActive(true);

            for (int i = 0; i < _star.Length; i++)
            {
                _star[i].SetActive(false);
            }
        }
        else if (_info < 0)
        {
            _imgLock.SetActive(true);
            _textId.gameObject.SetActive(false);

            for (int i = 0; i < _star.Length; i++)
            {
                _star[i].SetActive(false);
            }
        }

    }

    void GoMission()
    {
        // Locked missions (negative info) ignore clicks.
        if(_info >= 0)
        {
            IntroMgr._introMgr.GoBattleScene(_id);
        }
    }
}
