/*
 * Returns a mission's display name from the English or Korean XML, chosen by LanguageDataLoad's
 * _languageId. MapTool uses it for the map title.
 */
using UnityEngine;
using System.Xml;

public class MissionName : MonoBehaviour
{
    public static MissionName _missionName;

    public TextAsset _missionNameXmlE;
    public TextAsset _missionNameXmlK;

    public int _missionNum;
    public string _missionNameText;

    private void Awake()
    {
        _missionName = this;
    }

    public string CallName(int _num)
    {
        _missionNum = _num;
        XmlDocument _doc = new XmlDocument();

        _doc.LoadXml(CallText());

        string _xpath = "/rows/" + "Mission_" + _missionNum;
        XmlNodeList _nodes = _doc.SelectNodes(_xpath);

        // The last matching Mission_n element wins; if none match, the previous name is returned.
        foreach (XmlNode node in _nodes)
        {
            _missionNameText = node.Attributes["Name"].Value;
        }

        return _missionNameText;
    }

    string CallText()
    {
        string _data = string.Empty;

        if (LanguageDataLoad._languageDataLoad._languageId == 0)
        {
            _data = _missionNameXmlE.text;
        }

        else if (LanguageDataLoad._languageDataLoad._languageId == 1)
        {
            _data = _missionNameXmlK.text;
        }

        return _data;
    }
}
