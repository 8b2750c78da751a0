/*
 * Builds the play map for the mission stored in "SelectMission". It instantiates the Resources
 * prefab MapInfo/MapInfo_n and takes its grid size, CSV grids and materials; LoadMap then places
 * ground and wall tiles, and LoadEvent places event objects on the same square grid. Both loaders
 * walk rows with the shared _x and _z cursors, 3 units per cell, with columns along +x and rows
 * along -z, so events line up with tiles. MissionIntro reads the MapInfo back through MapInfoObj.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MapTool : MonoBehaviour
{
    public static MapTool _mapTool;
    public GameObject _mapFolder;
    public GameObject _eventFolder;
    public GameObject[] _tileObjs;

    private float _x;
    private float _z;
    private int _mapNumber;
    private MapInfo _mapInfo;
    private int _mapSize;
    private int _mapSizeX;
    private int _mapSizeY;

    private TextAsset _textTile;
    private TextAsset _textEvent;
    private Material _wallMaterial;
    private Material _groundMaterial;

    private string _story;
    private string _mapName;

    private void Awake()
    {
        _mapTool = this;
    }

    void Start()
    {
        _mapFolder = GameObject.Find("Map");
        _eventFolder = GameObject.Find("Event");

        _mapNumber = PlayerPrefs.GetInt("SelectMission");
        GameObject _mapInfoPre = Instantiate(Resources.Load("MapInfo/MapInfo_" + _mapNumber)) as GameObject;
        _mapInfo = _mapInfoPre.GetComponent<MapInfo>();

        _mapSize = _mapInfo._mapSize;
        // Maps are square. Both grid loops read only the first _mapSize lines and columns, so each
        // file needs at least that many.
        _mapSizeX = _mapSizeY = _mapSize;

        _textTile = _mapInfo._tileDataText;
        _textEvent = _mapInfo._eventDataText;

        _wallMaterial = _mapInfo._wallMaterial;
        _groundMaterial = _mapInfo._groundMaterial;

        // The mission title comes from MissionName in the current language.
        _mapName = MissionName._missionName.CallName(_mapNumber);

        LoadMap();
        LoadEvent();
    }

    void LoadMap()
    {
        string _textDataTile = _textTile.text;
        string[] _lineArray = _textDataTile.Split('\n');

        for (int i = 0; i < _mapSizeY; i++)
        {
            // The '\r' of a CRLF file is trimmed so the last column still matches "0" or "1".
            string[] _row = _lineArray[i].TrimEnd('\r').Split(',');

            for (int j = 0; j < _mapSizeX; j++)
            {
                // Cell "0" is ground on the floor plane and "1" is a wall raised 1.25; any other
                // value leaves the cell empty but still advances _x.
                if (_row[j] == "0")
                {
                    CloneGameObject(_tileObjs[0], new Vector3(_x, 0.0f, _z), 0);
                }

                if (_row[j] == "1")
                {
                    CloneGameObject(_tileObjs[1], new Vector3(_x, 1.25f, _z), 1);
                }
                _x += 3.0f;
            }

            // At the end of a row the cursor returns to the first column and moves one row along
            // -z; a 10-wide map leaves _z at -30.
            _x = 0.0f;
            _z -= 3.0f;
        }
    }

    void LoadEvent()
    {
        // LoadMap leaves the cursors at the end of the grid, so they are reset and events start at
        // the same origin as tiles.
        _x = _z = 0.0f;

        string _textDataEvent = _textEvent.text;
        string[] _lineArray = _textDataEvent.Split('\n');

        for (int i = 0; i < _mapSizeY; i++)
        {
            string[] _row = _lineArray[i].TrimEnd('\r').Split(',');

            for (int j = 0; j < _mapSizeX; j++)
            {
                // "-1" marks an empty cell; any other value is parsed as an index into _tileObjs.
                // For example, "5" clones _tileObjs[5] at 0.05 above the floor.
                if (_row[j] != "-1")
                {
                    CloneEvent(_tileObjs[int.Parse(_row[j])], new Vector3(_x, 0.05f, _z));
                }

                _x += 3.0f;
            }

            _x = 0.0f;
            _z -= 3.0f;
        }
    }

    private void CloneGameObject(GameObject _obj, Vector3 _postion, int _type)
    {
        GameObject _cloneObj = Instantiate(_obj);
        _cloneObj.transform.SetParent(_mapFolder.transform);
        _cloneObj.transform.localPosition = _postion;

        if (_type == 0)
        {
            // Ground prefabs carry the renderer on the root, wall prefabs on their first child.
            _cloneObj.GetComponent<Renderer>().material = _groundMaterial;
        }

        if (_type == 1)
        {
            _cloneObj.transform.GetChild(0).GetComponent<Renderer>().material = _wallMaterial;
        }

        _cloneObj.SetActive(true);
    }

    private void CloneEvent(GameObject _obj, Vector3 _postion)
    {
        GameObject _cloneObj = Instantiate(_obj);
        _cloneObj.transform.SetParent(_eventFolder.transform);
        _cloneObj.transform.localPosition = _postion;

        if (!(_cloneObj.CompareTag("Monster")))
        {
            _cloneObj.SetActive(true);
        }

        _cloneObj.SetActive(true);

    }

    public string MapNameText()
    {
        return _mapName;
    }

    public string MapStoryText()
    {
        return _story;
    }

    public MapInfo MapInfoObj()
    {
        return _mapInfo;
    }
}
