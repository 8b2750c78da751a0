/*
 * Keeps one persistent instance that loads the localized text table from an XML TextAsset into
 * _languageDb, keyed "TRANS_n". The language is chosen at Awake from the saved preference or,
 * failing that, the system language. ChangeLanguage saves a new choice, rebuilds the table and
 * raises the static _languageChange event so subscribers such as LanguageState labels refresh.
 * _languageId is the index into _languageKind (0 English, 1 Korean), which MissionDialog and
 * MissionName read to pick their own XML.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class LanguageDataLoad : MonoBehaviour
{
    public static LanguageDataLoad _languageDataLoad;
    public TextAsset LanguageData;
    public Dictionary<string, string> _languageDb = new Dictionary<string, string>();
    public int _lastTextIdNum;
    public delegate void LanguageChange();
    public static event LanguageChange _languageChange;

    List<string> _languageKind = new List<string>() { "English", "Korean" };
    public int _languageId;

    private string _currentLanguage;

    private void Awake()
    {
        // A second instance, such as one in a reloaded scene, destroys itself so the first stays
        // the only one.
        if (_languageDataLoad != null && _languageDataLoad != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(transform.gameObject);
            _languageDataLoad = this;
            
            if (PlayerPrefs.HasKey("CurrentLanguage"))
            {
                _currentLanguage = PlayerPrefs.GetString("CurrentLanguage");
            }
            else
            {
                // Without a saved choice, the system language's enum name is used, e.g. "Korean";
                // a name not in _languageKind falls back to English.
                _currentLanguage = Application.systemLanguage.ToString();
                IsLanguageSupport();
            }

            IsLanguageSupport();

            // Turns the highest text id into a loop count so the read includes it: a value of 5
            // becomes 6 and reads TRANS_0 to TRANS_5.
            _lastTextIdNum = _lastTextIdNum + 1;

            LanguageDataRead(LanguageData, _currentLanguage);
        }

    }

    void Start()
    {
    }

    public void LanguageDataRead(TextAsset _languageData, string _languageId)
    {

        XmlDocument _doc = new XmlDocument();

        _doc.LoadXml(_languageData.text);

        // Each id i is looked up as the element /rows/TRANS_i, and its attribute named after the
        // language gives the text.
        for (int i = 0; i < _lastTextIdNum; i++)
        {
            string _xpath = "/rows/" + "TRANS_" + i;
            XmlNodeList _nodes = _doc.SelectNodes(_xpath);

            EnumNodes(_nodes, i);

            void EnumNodes(XmlNodeList nodes, int iVal)
            {
                foreach (XmlNode node in nodes)
                {
                    // Dictionary.Add throws if the key already exists, so the table must be empty
                    // before a read and each TRANS element must appear once.
                    _languageDb.Add("TRANS_" + iVal, node.Attributes[_languageId].Value);
                }
            }
        }
    }

    /// <summary>
    /// Sets _languageId to the index of _currentLanguage in _languageKind, or resets both to
    /// English and 0 when it is not listed; e.g. a saved "Japanese" loads as English.
    /// </summary>
    private void IsLanguageSupport()
    {
        bool _supportYsNo = false;
        for(int i = 0; i < _languageKind.Count; i++)
        {
            if(_currentLanguage == _languageKind[i])
            {
                _supportYsNo = true;
                _languageId = i;
            }
        }

        if(!_supportYsNo)
        {
            _currentLanguage = "English";
            _languageId = 0;
        }
    }

    /// <summary>
    /// Only "en" and "kr" also set _languageId; the other listed codes store a name but leave
    /// _languageId as it was. An unknown code stores nothing, so the saved language is read again.
    /// </summary>
    public void ChangeLanguage(string _cord)
    {
        Debug.Log(_cord);
        switch (_cord)
        {
            case "en":
                PlayerPrefs.SetString("CurrentLanguage", "English");
                _languageId = 0;
                break;
            case "kr":
                PlayerPrefs.SetString("CurrentLanguage", "Korean");
                _languageId = 1;
                break;
            case "jp":
                PlayerPrefs.SetString("CurrentLanguage", "Japanese");
                break;
            case "es":
                PlayerPrefs.SetString("CurrentLanguage", "Spanish");
                break;
            case "it":
                PlayerPrefs.SetString("CurrentLanguage", "Italian");
                break;
            case "de":
                PlayerPrefs.SetString("CurrentLanguage", "German");
                break;
            case "fr":
                PlayerPrefs.SetString("CurrentLanguage", "French");
                break;
            case "pt":
                PlayerPrefs.SetString("CurrentLanguage", "Portuguese");
                break;
            case "ch":
                PlayerPrefs.SetString("CurrentLanguage", "ChineseTraditional");
                break;
            case "ru":
                PlayerPrefs.SetString("CurrentLanguage", "Russian");
                break;
            case "fi":
                PlayerPrefs.SetString("CurrentLanguage", "Finnish");
                break;
            case "cz":
                PlayerPrefs.SetString("CurrentLanguage", "Czech");
                break;
        }

        // Cleared first so the reread can Add every key again.
        _languageDb.Clear();

        LanguageDataRead(LanguageData, PlayerPrefs.GetString("CurrentLanguage"));

        // Raised after the table is rebuilt, so handlers read the new text.
        _languageChange();

    }
}
