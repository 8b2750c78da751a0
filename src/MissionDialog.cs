/*
 * Looks up one mission dialog line by number in the English or Korean XML, chosen by
 * LanguageDataLoad's _languageId. It stores the line's panel position, speaker name, portrait
 * index and text in public fields, which MissionIntro reads after calling CallDialog.
 */
using UnityEngine;
using System.Xml;

public class MissionDialog : MonoBehaviour
{
    public static MissionDialog _missionDialog;
    public TextAsset _dialogXmlE;
    public TextAsset _dialogXmlK;

    public int _dialogNum;
    public int _dialogPosition;
    public string _speakerName;
    public int _speakerPortrait;
    public string _dialogText;

    void Awake()
    {
        _missionDialog = this;
    }


    public void CallDialog(int _num)
    {
        _dialogNum = _num;
        XmlDocument _doc = new XmlDocument();

        _doc.LoadXml(CallText());

        string _xpath = "/rows/" + "Dialog_" + _dialogNum;
        XmlNodeList _nodes = _doc.SelectNodes(_xpath);

        // If several Dialog_n elements match, the last one wins; if none match, the fields keep
        // the previous line's values.
        foreach (XmlNode node in _nodes)
        {
            _dialogPosition = int.Parse(node.Attributes["Position"].Value);
            _speakerName = node.Attributes["Name"].Value;
            _speakerPortrait = int.Parse(node.Attributes["Portrait"].Value);
            _dialogText = node.Attributes["Text"].Value;
        }
    }

    string CallText()
    {
        string _data = string.Empty;

        // Index 0 is English and 1 is Korean, matching LanguageDataLoad's _languageKind.
        if (LanguageDataLoad._languageDataLoad._languageId == 0)
        {
            _data = _dialogXmlE.text;
        }

        else if (LanguageDataLoad._languageDataLoad._languageId == 1)
        {
            _data = _dialogXmlK.text;
        }

        return _data;
    }
}
