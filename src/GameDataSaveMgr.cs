using UnityEngine;
using System.Xml;


/*! \class GameDataSaveMgr
 * \brief Data save related handler class. \r\n
 * Data saved in XML format \r\n *
 */

public class GameDataSaveMgr : MonoBehaviour
{
    public string _loadData;					// Save Data
    public bool _showDebugLog = false;		// Show debug log
    string _appIdThis;						// current game app id


    void Start()
    {
        // ReadHeader compares against this field, so it must run after Start sets it.
        _appIdThis = Application.identifier;
    }

    /*
     * Function name :   ReadHeader
     * Parameter : none
     * Return : none
     * Read the Header( header information : AppId / SaveDate) of the saved Data 
     */
    public void ReadHeader()
    {
        string loadedAppId = string.Empty;
        string loadedSaveDate = string.Empty;

        XmlDocument doc = new XmlDocument();
        // No external entities or DTDs are resolved while loading the data.
        doc.XmlResolver = null;
        doc.LoadXml(_loadData);

        string _xPath = "/rows/Header";
        XmlNodeList nodelist = doc.SelectNodes(_xPath);
        // With several Header nodes the last one wins; with none both values stay empty and the
        // app id check fails.
        foreach (XmlNode node in nodelist)
        {
            // A Header missing AppId or SaveDate throws here.
            loadedAppId = node.Attributes["AppId"].Value;
            loadedSaveDate = node.Attributes["SaveDate"].Value;
        }

        // Loaded Header information log
        ShowDebugLog(loadedAppId + " / " + loadedSaveDate);

        if (loadedAppId == _appIdThis )
        {
            // Show SaveDate information on the screen
            GameDataWebMgr._gameDataWebMgr.ShowLoadHeaderData(loadedSaveDate);
        }
        else if(loadedAppId != _appIdThis)
        {
            // Send Message that is not the Data of this game 
            string errorMsg = "It is not the current game data.";
            GameDataWebMgr._gameDataWebMgr.SendMessage("ShowLoadLogText", errorMsg);
        }
    }



    /*
     * Function name :   ReadData
     * Parameter : none
     * Return : none
     * Read Body ( Local Save Data key, Save Data Value )
     */
    public void ReadData()
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(_loadData);

        string _xPath = "/rows/Data";
        XmlNodeList nodelist = doc.SelectNodes(_xPath);
        foreach (XmlNode node in nodelist)
        {
            // Every Data node needs Format, Name and Value; other Format values are skipped.
            if (node.Attributes["Format"].Value == "i")
            {
                // Read Int Data
                string keyName = node.Attributes["Name"].Value;
                // A bad or overflowing number throws and stops the loop. Earlier keys stay
                // written, and CompleteDataRead is never sent.
                int saveVal = int.Parse(node.Attributes["Value"].Value);
                ShowDebugLog("IntData / " + keyName + " / " + saveVal);
                PlayerPrefs.SetInt(keyName, saveVal);

            }
            else if (node.Attributes["Format"].Value == "s")
            {
                // Read String Data
                string keyName = node.Attributes["Name"].Value;
                string stringSaveVal = node.Attributes["Value"].Value;
                ShowDebugLog("StringData / " + keyName + " / " + stringSaveVal);
                PlayerPrefs.SetString(keyName, stringSaveVal);
            }
            else if (node.Attributes["Format"].Value == "f")
            {
                // Read Float Data
                string keyName = node.Attributes["Name"].Value;
                float floatSaveVal = float.Parse(node.Attributes["Value"].Value);
                ShowDebugLog("FloatData / " + keyName + " / " + floatSaveVal);
                PlayerPrefs.SetFloat(keyName, floatSaveVal);
            }
        }

        // When the data read is completed. 
        GameDataWebMgr._gameDataWebMgr.SendMessage("CompleteDataRead");
    }

    /*
     * Function name :   SaveData
     * Parameter : none
     * Return : none
     * Save the current game data as XML format
     */
    public string SaveData()
    {
        string saveData = string.Empty;
        string appId = Application.identifier;
        // Local date at day precision, no time of day.
        string saveDate = System.DateTime.Today.ToString("yyyy-MM-dd");

        XmlDocument doc = new XmlDocument();
        string _xmlSaveData;
        _xmlSaveData = "<?xml version='1.0' encoding='utf-8'?>\n";

        //Header
        _xmlSaveData += "<rows>\n";
        // Header comes first; ReadHeader finds it by the path /rows/Header.
        _xmlSaveData += "<Header AppId='" + appId + "' SaveDate='" + saveDate + "' />\n";

        //Body
        _xmlSaveData += NodeDataText("UserName", "s");
        _xmlSaveData += NodeDataText("CsCode", "s");
        _xmlSaveData += NodeDataText("UserLevel", "i");
        _xmlSaveData += NodeDataText("UserExp", "i");
        _xmlSaveData += NodeDataText("UserCoin", "i");
        _xmlSaveData += NodeDataText("StatsPoint", "i");

        // Player Stats Data
        for (int i = 0; i < 3; i++)
        {
            _xmlSaveData += NodeDataText("PlayerStats_" + i.ToString(), "i");
        }

        // Shield Level Data
        for (int i = 0; i < 12; i++)
        {
            _xmlSaveData += NodeDataText("HeadLv_" + i.ToString(), "i");
        }

        // Weapon Level Data
        for (int i = 0; i < 30; i++)
        {
            _xmlSaveData += NodeDataText("WeaponLv_" + i.ToString(), "i");
        }

        // Mission Info Data
        for (int i = 1; i < 101; i++)
        {
            _xmlSaveData += NodeDataText("MissionInfo_" + i.ToString(), "i");
        }


        // infinite Score Data
        _xmlSaveData += NodeDataText("InfiniteFireScore", "i");

        // end of node
        _xmlSaveData += "</rows>";

        // Parsed only as a check: malformed output throws here instead of being returned.
        doc.LoadXml(_xmlSaveData);
        ShowDebugLog(_xmlSaveData);

        saveData = _xmlSaveData;
        return saveData;

    }

    /// <summary>
    /// Builds one Data line from the stored value; a missing key yields 0 or an empty string.
    /// Example: &lt;Data Name='UserLevel' Value='5' Format='i' /&gt;.
    /// </summary>
    private string NodeDataText(string _name, string _format)
    {
        string _nodeData = string.Empty;
        string _value = string.Empty;
        if (_format == "i")
        {
            _value = PlayerPrefs.GetInt(_name).ToString();
        }
        else if (_format == "s")
        {
            _value = PlayerPrefs.GetString(_name);
        }
        else if (_format == "f")
        {
            _value = PlayerPrefs.GetFloat(_name).ToString();
        }
        // Quotes, ampersands and angle brackets in the value would otherwise break the
        // single-quoted attribute.
        _value = System.Security.SecurityElement.Escape(_value);
        _nodeData = "<Data Name='" + _name + "' Value='" + _value + "' Format='" + _format + "' />\n";
        return _nodeData;
    }

    private void ShowDebugLog(string _log)
    {
        if (_showDebugLog)
        {
            print(_log);
        }
    }

}
