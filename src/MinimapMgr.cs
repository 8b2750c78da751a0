/*
 * Drives a minimap: every physics step the root is shifted opposite to the player marker
 * _minimapP. The Create methods clone marker templates under the root and return them for the
 * caller to position.
 */
using UnityEngine;

public partial class MinimapMgr : MonoBehaviour
{
    public GameObject _minimapRoot;
    public GameObject _minimapP;
    public GameObject _minimapM;
    public GameObject _minimapK;
    public GameObject _minimapE;
    public GameObject _minimapD;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // The root takes the negated local position of the player marker, e.g. (4, -2, 0) gives
        // (-4, 2, 0), so the map moves opposite to the marker.
        _minimapRoot.transform.localPosition = _minimapP.transform.localPosition * (-1.0f);
    }

    public GameObject CreateMinimapM()
    {
        // The M marker keeps full scale; the K, E and D markers are made at half scale.
        GameObject _mObject = Instantiate(_minimapM);
        _mObject.transform.SetParent(_minimapRoot.transform);
        _mObject.transform.localScale = Vector3.one;
        _mObject.SetActive(true);

        return _mObject;
    }

    public GameObject CreateMinimapK()
    {
        GameObject _kObject = Instantiate(_minimapK);
        _kObject.transform.SetParent(_minimapRoot.transform);
        _kObject.transform.localScale = Vector3.one * 0.5f;
        _kObject.SetActive(true);

        return _kObject;
    }

    public GameObject CreateMinimapE()
    {
        GameObject _eObject = Instantiate(_minimapE);
        _eObject.transform.SetParent(_minimapRoot.transform);
        _eObject.transform.localScale = Vector3.one * 0.5f;
        _eObject.SetActive(true);

        return _eObject;
    }

    public GameObject CreateMinimapD()
    {
        GameObject _dObject = Instantiate(_minimapD);
        _dObject.transform.SetParent(_minimapRoot.transform);
        _dObject.transform.localScale = Vector3.one * 0.5f;
        _dObject.SetActive(true);

        return _dObject;
    }
}
